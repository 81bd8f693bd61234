/*
 * When this object's collider is clicked, plays its AudioSource and calls LoadLevel on the
 * assigned object's LoadingCircleLevel.
 */
using UnityEngine;

public class OnGoButtonClick : MonoBehaviour {

    public GameObject worldScript;

    void OnMouseDown()
    {
        print("ok");
        GetComponent<AudioSource>().Play();
        worldScript.GetComponent<LoadingCircleLevel>().LoadLevel();
    }

}
