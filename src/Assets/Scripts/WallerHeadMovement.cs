using UnityEngine;

public class WallerHeadMovement : MonoBehaviour
{
	public GameObject  headpostionObject;
	// Use this for initialization
	void Start ()
	{
		transform.parent = transform.parent.parent;
		transform.localScale = new Vector3 (transform.localScale.x, .5f, transform.localScale.z);

	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = headpostionObject.transform.position;
	}
}
