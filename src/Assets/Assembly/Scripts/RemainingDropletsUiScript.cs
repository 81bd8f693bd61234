/*
 * Spawns a set number of droplet children, keeps each one moving at a fixed speed in its current
 * direction, removes them one at a time, and freezes or restores their motion when the player
 * pauses. Setting TotalDropsInScene starts the spawn and a once-per-second loop that resets
 * speeds; RemoveDrops ends that loop when the last child goes.
 */
using UnityEngine;

public class RemainingDropletsUiScript : MonoBehaviour {

	Transform[] remaining = null;
	public GameObject remainingPrefab;
	public bool isPause;
	private int totalDropsInScene = 3;
	public float constSpeed = 5.0f;
	private Vector2[] pauseVelocities;

	public int TotalDropsInScene{
		set { totalDropsInScene = value; spawnParticles(); }
	}

	void Start () {
		
	}

	void spawnParticles(){
		remaining = new Transform[this.transform.childCount];
		for(int i=0;i<totalDropsInScene;i++){
			GameObject it = Instantiate(remainingPrefab, this.transform.position, Quaternion.identity) as GameObject;
			it.transform.parent = this.transform;

		}

		foreach(Transform go in this.transform){
			// The integer Range gives 0 to 89 degrees, so every droplet starts heading up and to
			// the right.
			float angle = Random.Range(0,90);
			go.GetComponent<Rigidbody2D>().velocity = new Vector2(constSpeed * Mathf.Cos(Mathf.Deg2Rad * angle), constSpeed * Mathf.Sin(Mathf.Deg2Rad * angle));
		}
		InvokeRepeating("GiveForce",0, 1.0f);
	
	}

	void GiveForce(){

		// Skipped while paused, because a zero velocity gives an angle of 0 and would push every
		// droplet along +x.
		if (isPause)
			return;

		foreach(Transform go in this.transform){
			float angle;
			// Atan2 already returns radians, so no Deg2Rad is needed here; a velocity of (3,4)
			// with constSpeed 5 stays (3,4).
			angle = Mathf.Atan2(go.GetComponent<Rigidbody2D>().velocity.y ,go.GetComponent<Rigidbody2D>().velocity.x);
			go.GetComponent<Rigidbody2D>().velocity = new Vector2(constSpeed * Mathf.Cos(angle), constSpeed * Mathf.Sin(angle));
		}
	}

	public void RemoveDrops(){
		// Destroy takes effect at the end of the frame, so a count of 1 means the child removed
		// now is the last one.
		if(this.transform.childCount == 1){
			CancelInvoke("GiveForce");
			this.GetComponent<SpriteRenderer>().color = new Color(0.0f, 1.0f, 0.2156863f, 0.78431374f);
		}
		Destroy(this.transform.GetChild(0).gameObject);
	}

	// Update is called once per frame
	void Update () {
		
	}
	public void OnEnable()
	{
		PlayerControllerM.OnPaused += PauseRemainingParticle;
		PlayerControllerM.OnUnPaused += UnPauseRemainingParticle;
	}
	
	// This function is called when the behaviour becomes disabled or inactive.
	public void OnDisable()
	{
		PlayerControllerM.OnPaused -= PauseRemainingParticle;
		PlayerControllerM.OnUnPaused -= UnPauseRemainingParticle;
	}
	
	private void PauseRemainingParticle()
	{
		isPause = true;
		pauseVelocities = new Vector2[this.transform.childCount];
		int i = 0;
		// Velocities are stored by child order, and unpausing restores them in that same order.
		foreach(Transform go in this.transform){
			pauseVelocities[i++] = go.GetComponent<Rigidbody2D>().velocity;
			go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
	}
	
	private void UnPauseRemainingParticle()
	{
		isPause = false;
		int i = 0;
		foreach(Transform go in this.transform){
			go.GetComponent<Rigidbody2D>().velocity = pauseVelocities[i++];
		}
	}
}
