/*
 * Steps through three tutorial pages, found by name under this object, and hides the second and
 * third at start. Each left click hides the current page and shows the next one. A click on the
 * last page loads the scene circlelevel1scene-r.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreenController : MonoBehaviour {

	GameObject tut1;
	GameObject tut2;
	GameObject tut3;

	// Use this for initialization
	void Start () {
		tut1 = transform.findChildInHirarchyWithName("Tutorial 0").gameObject;
		tut2 = transform.findChildInHirarchyWithName("Tutorial 1").gameObject;
		tut3 = transform.findChildInHirarchyWithName("Tutorial 2").gameObject;
		tut2.gameObject.SetActive(false);
		tut3.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			if(tut1.activeSelf){
				tut1.SetActive(false);
				tut2.SetActive(true);
			}else if(tut2.activeSelf){
				tut2.SetActive(false);
				tut3.SetActive(true);
			}else if(tut3.activeSelf){
				Application.LoadLevel("circlelevel1scene-r");
			}
		}
	}
}
