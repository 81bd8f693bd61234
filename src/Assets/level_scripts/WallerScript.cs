/*
 * Drives one growing segment: its y scale grows from minscaley to maxscaley and back, with its
 * sound enabled while it moves. Start picks the trigger from wallertype. Random segments cycle on
 * their own after a 5 to 9 second wait, distancebased ones poll the player's distance, and
 * raycaster ones cast a ray every 0.1 seconds and draw a trail of sprites to what it hits.
 * Sequenced ones wait for sequencedscaling to be called from outside. increasesize hands off to
 * decreasesize, and static pause events set isPause, which holds every routine in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallerScript : MonoBehaviour {

	AudioSource source;
	private float scaley;
	GameObject player;
	public float maxscaley;
	public float minscaley;
	public float speedofincreasing;
	public float speedofdecreasing;

	public GameObject trailEndGO;
	public GameObject raySpawnPoint;
	float distancetoplayer;
	/// <summary>
	/// True from the start of growth until the shrink finishes; the distance and ray triggers check
	/// it so that runs don't overlap.
	/// </summary>
	bool scaling = false;

	SpriteRenderer myRenderer;

	public Color spriteStartColor;
	public Color spriteRedColor;

	public waller wallertype;
	public enum waller{
		random,distancebased,sequenced,raycaster
	}
    


	public bool isPause = false;

	/// <summary>
	/// Sprites of the current trail; destroyed and rebuilt whenever the ray's target changes.
	/// </summary>
	ArrayList trailParticles;
	public GameObject trailPart;

    // Use this for initialization
    void Start () {
		source = GetComponent<AudioSource>();
		player = GameObject.FindGameObjectWithTag("Player");
		// Starts collapsed at minscaley so the first growth covers the full range.
		transform.localScale= new Vector3(transform.localScale.x,minscaley,1f);
		scaling = false;
		if(wallertype == waller.random){
			// decreasesize finds the scale already at the minimum, so it only turns the sound off
			// and then waits before the first growth.
			StartCoroutine(decreasesize());
		}else if(wallertype == waller.distancebased){
			StartCoroutine(checkdistance());
		}else if(wallertype == waller.raycaster){
			// The ray origin is the second child, so raycaster prefabs need at least two children.
			raySpawnPoint = transform.GetChild(1).gameObject;
			myRenderer = GetComponent<SpriteRenderer>();
			StartCoroutine(RaycastRoutine());
		}
	}
	public void sequencedscaling(){
		StartCoroutine(increasesize());
	}
	IEnumerator RaycastRoutine()
	{

		while (isPause) {
			yield return new WaitForFixedUpdate();
		}
		Ray dropRay = new Ray (raySpawnPoint.transform.position, transform.up);
		RaycastHit hitInfo = new RaycastHit ();

		// 3D physics cast of 40 units along the segment's local up. The trail is rebuilt only when
		// the hit object changes, so a player standing in the beam triggers one growth until
		// something else is hit. The very first hit gets a neutral trail even if it is the player,
		// and a miss leaves the old trail in place.
		if (Physics.Raycast (dropRay, out hitInfo, 40)) {
			if (trailEndGO != null) { 
				if (trailEndGO != hitInfo.collider.gameObject) {
					trailEndGO = hitInfo.collider.gameObject;

					if (trailEndGO.tag == "Player") {
						CreateParticlesNew (raySpawnPoint.transform.position, hitInfo.point, true);
						// Cancels a pending launchThisSpike invoke; running coroutines keep going.
						stopAllCoroutinesAndInvokes ();
						if(!scaling){
							StartCoroutine(increasesize());
						}

					}else {
						CreateParticlesNew (raySpawnPoint.transform.position, hitInfo.point, false);
					}
				}
			}
			else {
				trailEndGO = hitInfo.collider.gameObject;
				CreateParticlesNew (raySpawnPoint.transform.position, hitInfo.point, false);
			}
		}

		yield return new WaitForSeconds (0.1f);
		StartCoroutine(RaycastRoutine());
	}



	void CreateParticlesNew(Vector3 startPoint, Vector3 endPoint, bool isColliding)
	{
		if ((trailParticles != null) && (trailParticles.Count > 0))
		{
			foreach (GameObject particle in trailParticles)
			{
				Destroy (particle);
			}
			trailParticles.Clear ();
		}

		trailParticles = new ArrayList();

		// One sprite per whole unit of length, placed 1, 2, and so on units from the start; a hit
		// 4.7 units away gives 4 sprites, each turned to the ray's angle from Atan2.
		int numberOfParticles = (int)((endPoint - startPoint).magnitude);
		int interSperse = 1;
		Vector3 particleHop = (endPoint - startPoint).normalized / interSperse;

		for (int i = 1; i <= numberOfParticles * interSperse; i++)
		{
			GameObject tempInstantiated = Instantiate(trailPart, startPoint + particleHop * i / interSperse, Quaternion.identity) as GameObject;
			tempInstantiated.transform.rotation = Quaternion.Euler (new Vector3 (0,0,Mathf.Rad2Deg*Mathf.Atan2((endPoint-startPoint).y,(endPoint-startPoint).x)));
			if (isColliding) {tempInstantiated.GetComponent<SpriteRenderer> ().color = new Color (0.8666667f, 0.26666668f, 0.26666668f	, 0.43529412f);
			}
			trailParticles.Add(tempInstantiated);
		}
	}



	IEnumerator increasesize(){
		while(isPause){
			yield return new WaitForFixedUpdate();
		}
		// Volume drops to 0.1 when the camera's orthographic size is above 11, and is full
		// otherwise.
		if(Camera.main.orthographicSize > 11){
			if(source != null){
				source.volume= 0.1f;
			}
		}else{
			if(source != null){
				source.volume= 1f;
			}
		}
		if(source != null){
			source.enabled= true;
		}
		scaling = true;
		// Grows in steps of speedofincreasing, resuming at most once per frame, and can overshoot:
		// min 1, max 4 and step 0.7 go 1.7, 2.4, 3.1, 3.8, 4.5 and stop at 4.5. While paused, the
		// step is skipped but the loop keeps waiting.
		while(transform.localScale.y < maxscaley){
			if(!isPause){
				Vector3 temp = transform.localScale;
				temp.y += speedofincreasing;
				transform.localScale= new Vector3(transform.localScale.x,temp.y,1f);
			}
			yield return new WaitForSeconds(0.01f);
		}
		StartCoroutine(decreasesize());


	}
	IEnumerator decreasesize(){
		while(isPause){
			yield return new WaitForFixedUpdate();
		}
		while(transform.localScale.y > minscaley){
			if(!isPause){
				Vector3 temp = transform.localScale;
				temp.y -= speedofdecreasing;
				transform.localScale= new Vector3(transform.localScale.x,temp.y,1f);
			}
			yield return new WaitForSeconds(0.01f);
		}
		scaling = false;
		if(Camera.main.orthographicSize > 11){
			if(source != null){
				source.volume = 0.1f;
			}
		}else{
			if(source != null){
				source.volume = 1f;
			}
		}
		if(source != null){
			source.enabled = false;
		}
		if(wallertype == waller.random){
			// Random.Range with ints excludes the upper bound, so the wait is 5 to 9 whole
			// seconds.
			yield return new WaitForSeconds(Random.Range(5,10));
			StartCoroutine(increasesize());
		}
	}


	void stopAllCoroutinesAndInvokes(){
		if(IsInvoking("launchThisSpike")){
			CancelInvoke("launchThisSpike");
		}
	}


	IEnumerator checkdistance(){
		while(isPause){
			yield return new WaitForFixedUpdate();
		}
		// Full 3D distance; growth starts within 7 units unless already scaling, and the check
		// repeats every 0.1 seconds.
		distancetoplayer = (player.transform.position - transform.position).magnitude;
		if (distancetoplayer < 7f && !scaling) {
			StartCoroutine (increasesize ());
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(checkdistance());
	}


	
	// Update is called once per frame
	void Update () {
	}
	void OnEnable(){
		// Subscribing here and removing the handlers in OnDisable keeps disabled or destroyed
		// segments off the static events.
		PlayerControllerM.OnPaused += PauseJumperEnemy;
		PlayerControllerM.OnUnPaused += UnPauseJumperEnemy;
	}
	void OnDisable(){
		PlayerControllerM.OnPaused -= PauseJumperEnemy;
		PlayerControllerM.OnUnPaused -= UnPauseJumperEnemy;
	}
	
	public void PauseJumperEnemy(){
		isPause = true;
	}
	public void UnPauseJumperEnemy(){
		isPause = false;
	}
}
