/*
 * Moves one spiral spike along an outward-curling path. Start shrinks it and runs two coroutines:
 * one turns the heading and raises the speed each physics step, the other applies that heading to
 * the rigidbody and grows the spike every 0.1 seconds. A child's collision report ends the spike
 * with a sound, scaled particles and its destruction. Pause events freeze both loops and hold the
 * velocity.
 */
using UnityEngine;
using System.Collections;

public class SpikesInSpiral : MonoBehaviour
{
	public GameObject soundofColliding;
	private AudioSource source;
	float startinAngle;
	float startinSpeed;
	Rigidbody myRb;
	float speedIncrement= 0.1f;
	public GameObject dieParts;



		public bool isPause=false;					//for Pausing Enemy
private Vector3 pauseVelocity;					// Rigidbody velocity....


	public void setStartinParameters(float angle, float speed, float Increment)
	{
		startinSpeed = speed;
		startinAngle = angle;
		speedIncrement = Increment;
	}

	private void generateSkullParticles(Vector3 colPoint)
	{
		GameObject go = Instantiate (dieParts, colPoint, Quaternion.identity) as GameObject;
		ParticleSystem pSy = go.GetComponent<ParticleSystem> ();
		// Particle sizes follow the spike's current scale, which grows over its life, so later
		// hits give larger particles.
		pSy.startSize = pSy.startSize*transform.localScale.x;

		foreach (Transform child in go.transform)
		{
				ParticleSystem ChildpSy = child.GetComponent<ParticleSystem>();
				ChildpSy.startSize=ChildpSy.startSize*transform.localScale.x;
		}
	}

	public void childCollided(Vector3 colPoint)
	{
		Instantiate (soundofColliding, colPoint, Quaternion.identity);
		generateSkullParticles (colPoint);
		Destroy (this.gameObject);
	}

	IEnumerator UpdateThis()
	{
		while(true)
		{
if (isPause) { yield return new WaitForFixedUpdate(); continue;} //If Pause Game Then....

			// Polar to Cartesian: angle 90 and speed 4 give velocity (0, 4, 0).
			myRb.velocity= new Vector3 (startinSpeed*Mathf.Cos (Mathf.Deg2Rad*startinAngle) , startinSpeed*Mathf.Sin (Mathf.Deg2Rad*startinAngle) , 0);
			// The -90 points the sprite's up axis along the velocity; velocity (0, 4) gives a z
			// rotation of 0.
			transform.rotation=Quaternion.Euler (new Vector3 (0, 0 ,Mathf.Rad2Deg*Mathf.Atan2(myRb.velocity.y,myRb.velocity.x) -90f) );	
			transform.localScale+= Vector3.one/100;
			yield return new WaitForSeconds(0.1f);
		}
	}

	IEnumerator UpdateAngle()
	{
		while(true)
		{
if (isPause) { yield return new WaitForFixedUpdate(); continue;} //If Pause Game Then....

			// With increment 0.1, the heading turns 0.1 degrees and speed grows by 0.001 per
			// physics step.
			startinAngle += speedIncrement;
			startinSpeed += (speedIncrement/100);
			yield return new WaitForFixedUpdate();
		}
	}


	// Use this for initialization
	void Start ()
	{
		myRb = GetComponent<Rigidbody> ();
		transform.localScale=(Vector3.one)/(10);
		StartCoroutine (UpdateThis());
		StartCoroutine (UpdateAngle ());
	}

void OnEnable()
{
    PlayerControllerM.OnPaused += PauseSpiralSpikeEnemy;
    PlayerControllerM.OnUnPaused += UnPauseSpiralSpikeEnemy;
}
void OnDisable()
{
    PlayerControllerM.OnPaused -= PauseSpiralSpikeEnemy;
    PlayerControllerM.OnUnPaused -= UnPauseSpiralSpikeEnemy;
}
public void PauseSpiralSpikeEnemy()
{
    isPause = true;
    // Kept so unpausing restores the exact motion.
    pauseVelocity = myRb.velocity;
    myRb.velocity = Vector2.zero;
}
public void UnPauseSpiralSpikeEnemy()
{
    isPause = false;
    myRb.velocity = pauseVelocity;
}
}
