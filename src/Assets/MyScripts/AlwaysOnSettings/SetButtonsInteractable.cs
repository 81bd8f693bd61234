/*
 * Every frame, greys the attached Image while LifeScript reports no lives and a dead player, and
 * otherwise resets its colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetButtonsInteractable : MonoBehaviour 
{

	void Start () 
    {
	
	}
	
	void Update () 
    {
        if(LifeScript.lifes < 1 && LifeScript.PlayerDead == true)
        {
            GetComponent<Image>().color = Color.grey;
        }
        else
        {
            GetComponent<Image>().color = new Color(255,255, 255, 1);
        }
    }
}
