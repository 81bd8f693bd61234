/*
 * Each frame, on a left-button press, raycasts from the main camera up to 1000 units; if the hit
 * object has this object's name, it loads the scene at build index 31.
 */
using UnityEngine;

public class checkformainscreenplaytap : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit, 1000) && hit.collider.gameObject.name == this.gameObject.name)
                {
                    Application.LoadLevel(31);
                }
            }
        }
	}
}
