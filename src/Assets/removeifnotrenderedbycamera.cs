/*
 * Hides the sprite while it is more than 30 units from the main camera and shows it again once
 * closer, checked every physics step.
 */
using UnityEngine;

public class removeifnotrenderedbycamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void FixedUpdate()
    {
        // At exactly 30 neither branch runs, so the sprite keeps its current state.
        if ((Camera.main.transform.position - transform.position).magnitude > 30 && GetComponent<SpriteRenderer>().enabled)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        else if ((Camera.main.transform.position - transform.position).magnitude < 30 && !GetComponent<SpriteRenderer>().enabled)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }

    }
}
