/*
 * Moves a particle away from the screen side it is assigned to, pushing it every frame with a
 * fixed local force unless the game is paused. On any collision it spawns an effect scaled to its
 * own size and destroys itself. The pause flag is driven by PlayerControllerM events, subscribed
 * while enabled.
 */
using UnityEngine;

public class BlackParticlesScript : MonoBehaviour
{
       public enum side{
		TOP,
		BOTTOM,
		LEFT,
		RIGHT
	}
	public bool isPause;
	public GameObject blackParts;
	public BlackParticlesScript.side mySide;
	float angle;
	float constantAngle;
	float consantSpeed = 1f;
	Vector2 force;
	// Use this for initialization

	void Start()
	{

		this.GetComponent<TrailRenderer>().startWidth = this.transform.localScale.x;
		if(mySide == BlackParticlesScript.side.TOP)
		{
			// constantAngle stays 0 here, so TOP picks 180–360 degrees, where sine is negative and
			// the push points down; 270 gives force (0, -1/scale.y).
			angle = Random.Range(constantAngle+180.0f, constantAngle + 360.0f);
		}
		else if(mySide == BlackParticlesScript.side.BOTTOM)
		{
			angle = Random.Range(constantAngle,constantAngle + 180.0f);
		}
		else if(mySide == BlackParticlesScript.side.LEFT)
		{
			// LEFT spans 270–450 degrees, where cosine is non-negative, so the push points right.
			angle = Random.Range(constantAngle + 270.0f, constantAngle + 270.0f + 180.0f);
		}
		else if(mySide == BlackParticlesScript.side.RIGHT)
		{
			angle  = Random.Range(constantAngle + 90.0f, constantAngle + 270.0f);
		}
		// Each axis is divided by its scale, so a particle of scale x 2 gets half the x push.
		force = new Vector2(consantSpeed*Mathf.Cos(Mathf.Deg2Rad*angle)*(1.0f/this.transform.localScale.x),consantSpeed*Mathf.Sin(Mathf.Deg2Rad*angle)*(1.0f/this.transform.localScale.y));
	}
	void OnCollisionEnter()
	{
		GameObject Temp = Instantiate(blackParts, transform.position, Quaternion.identity) as GameObject;
		// The root and child systems scale by this particle's x scale, so scale 0.5 gives
		// half-size bursts.
		Temp.GetComponent<ParticleSystem>().startSize = Temp.GetComponent<ParticleSystem>().startSize*this.transform.localScale.x;
		foreach(Transform child in Temp.transform){
			child.GetComponent<ParticleSystem>().startSize = child.GetComponent<ParticleSystem>().startSize*this.transform.localScale.x;;
		}
		Destroy (gameObject);
	}
	public void OnEnable()
	{
		// OnDisable removes handlers built the same way, which match by target and method.
		PlayerControllerM.OnPaused +=new PlayerControllerM.PausedAction(PauseBlackParticle);
		PlayerControllerM.OnUnPaused += new PlayerControllerM.PausedAction(UnPauseBlackParticle);
	}
	public void OnDisable()
	{
		PlayerControllerM.OnPaused -=new PlayerControllerM.PausedAction(PauseBlackParticle);
		PlayerControllerM.OnUnPaused -= new PlayerControllerM.PausedAction(UnPauseBlackParticle);
	}
	void PauseBlackParticle()
	{
		isPause = true;
	}
	void UnPauseBlackParticle()
	{

		isPause = false;
	}
	// Update is called once per frame
	void Update ()
	{
		if (!isPause) {
			// Relative force is applied in local space, so the direction turns with the object.
			this.GetComponent<Rigidbody> ().AddRelativeForce (force);
		}
	}
}
