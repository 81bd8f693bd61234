using UnityEngine;

public class spiralSpikesChildScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
         if(collision.gameObject.layer!=LayerMask.NameToLayer("backParticles")) //It Checks For Particles which are Producing By the Walls in the T World when Obstacle Collides 
         {
            Vector3 collisionPoint=Vector3.zero;
            foreach (ContactPoint point in collision.contacts) 
            {
                 collisionPoint=point.point;  // It Checks the Point of Crash
            }
            transform.parent.GetComponent<SpikesInSpiral> ().childCollided (collisionPoint);
        }
    }
}
