using UnityEngine;

public class Flip : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

	public void flipVertical(){
		Vector3 theScale = transform.localScale;
        theScale.y *= -1;
        transform.localScale = theScale;
	}
    // Update is called once per frame
    void Update()
    {
    }
	   void OnTriggerStay(Collider coll)
    {
        GameObject go = coll.transform.gameObject;
    }
}
