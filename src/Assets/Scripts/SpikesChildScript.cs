/*
 * On each collision with an object outside the backParticles layer, passes the last contact point
 * to the parent's SpikesScript.childCollided, or the zero vector if there are no contacts.
 */
using UnityEngine;

public class spikesChildScript : MonoBehaviour {

    void OnCollisionEnter(Collision collision)
    {
         if(collision.gameObject.layer!=LayerMask.NameToLayer("backParticles"))
         {
            Vector3 collisionPoint=Vector3.zero;
            foreach (ContactPoint point in collision.contacts)
            {
                 collisionPoint=point.point;
            }
            transform.parent.GetComponent<SpikesScript> ().childCollided (collisionPoint);
        }
    }
}
