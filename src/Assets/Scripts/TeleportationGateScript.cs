using UnityEngine;

public class TeleportationGateScript : MonoBehaviour
{
	public Sprite green, blue, red;

	public int gateNo;

	public int originatingAngle;

	maingamescript mainGO;

	public GameObject enteringParticles,exitingParticles;

	// Use this for initialization
	void Start ()
	{
		setImages ();
		mainGO = GameObject.FindGameObjectWithTag ("maingameobj").GetComponent<maingamescript> ();
		GetComponent<Collider> ().enabled = false;

		Invoke ("setImages", 0.1f); // this is made because there was some initial time required which was causing the game to respawn at the 18th
									//degree gate 

	}

	public void setGreen ()
	{
		GetComponent<SpriteRenderer> ().sprite = green;
		GetComponent<Collider> ().enabled = true;
	}

	public void setRed ()
	{
		GetComponent<SpriteRenderer> ().sprite = red;
		GetComponent<Collider> ().enabled = false;
	}

	public void setBlue ()
	{
		GetComponent<SpriteRenderer> ().sprite = blue;
		GetComponent<Collider> ().enabled = false;
	}

	/// <summary>
	/// function needed coz the blue gate which was blue underneath needed the blue sprite 
	/// </summary>
	void setImages ()
	{
		if (gateNo == 1) {
			GetComponent<SpriteRenderer> ().sprite = green;
			GetComponent<Collider> ().enabled = true;

		} else if (gateNo == 2) {
			GetComponent<SpriteRenderer> ().sprite = red;

		} else {
			GetComponent<SpriteRenderer> ().sprite = blue;
		}

	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") {
			mainGO.teleportPlayer ();
		}
	}


}
