/*
 * Runs a spike attached to a parent body through a cycle of sliding out, launching and resetting,
 * in two kinds. A NORMAL spike slides out, waits a random 2 to 8 s while fading to red, then fires
 * along its angle. A RAYCASTER spike slides out, then casts a ray along its right axis every 0.1
 * s, lays a dotted trail and fires when the ray hits an object tagged Player. When childCollided
 * is called, the spike returns to its parent and starts again through SafeRelease, where
 * reachedEnd and isGameStarted choose the next step. Play, pause and resume arrive through static
 * events subscribed while the component is enabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpikesScript : MonoBehaviour
{
	public GameObject redParts;
	private AudioSource source;
	
	public Color spriteStartColor;
	
	public Color spriteRedColor;
	
	private float startAngle;
	
	public Vector3 startPosition;
	
	public float launchVelocity;
	
	public spikeType myType;
	
	/// <summary>
	/// True once the spike is fully out at its spawn point; SafeRelease and launchThisSpike branch
	/// on it.
	/// </summary>
	private bool reachedEnd;
	
	private Rigidbody myRB;
	
	private SpriteRenderer myRenderer;
	
	private bool isGameStarted;
	
	private bool isPaused;
	
	private Vector3 pauseVel;
	
	private float changeTime = 1f;
	
	private float smoothness = 0.02f;
	
	/// <summary>
	/// Parent at Start; a launched spike is reattached to it on collision.
	/// </summary>
	private GameObject myParent;
	
	public bool firstCheck;
	
	public bool firstCheck1;
	
	public bool firstCheck2;
	
	private ArrayList trailParticles;
	
	public GameObject trailPart;
	
	/// <summary>
	/// Last object the ray hit; the trail is redrawn only when this changes.
	/// </summary>
	private GameObject trailEndGO;
	
	private GameObject raySpawnPoint;
	
	/// <summary>
	/// Set by a NORMAL launch and cleared by childCollided for RAYCASTER; slowUpdate idles while it
	/// is true.
	/// </summary>
	private bool isFired;
	
	private void OnEnable()
	{
		maingamescript.onPlayClicked += this.PlayButtonClicked;
		PlayerControllerM.OnPaused += this.OnPaused;
		PlayerControllerM.OnUnPaused += this.onUnPaused;
	}
	
	private void OnDisable()
	{
		maingamescript.onPlayClicked -= this.PlayButtonClicked;
		PlayerControllerM.OnPaused -= this.OnPaused;
		PlayerControllerM.OnUnPaused -= this.onUnPaused;
	}
	
	/// <summary>
	/// Start overwrites the stored angle with the transform's z rotation, so a value set here lasts
	/// only if it is set after Start.
	/// </summary>
	public float StartAngle
	{
		set
		{
			this.startAngle = value;
		}
	}
	
	private void Start()
	{
		this.source = base.GetComponent<AudioSource>();
		this.myParent = base.transform.parent.gameObject;
		// Both types record the spawn pose that later slides and resets aim for; RAYCASTER also
		// takes its second child as the ray origin.
		if (this.myType == spikeType.NORMAL)
		{
			this.startAngle = base.transform.rotation.eulerAngles.z;
			this.startPosition = base.transform.position;
			this.myRB = base.transform.GetChild(0).GetComponent<Rigidbody>();
			this.myRB = base.GetComponent<Rigidbody>();
			this.myRenderer = base.GetComponent<SpriteRenderer>();
			this.myRenderer.color = this.spriteStartColor;
			this.SafeRelease();
		}
		else if (this.myType == spikeType.RAYCASTER)
		{
			this.startAngle = base.transform.rotation.eulerAngles.z;
			this.startPosition = base.transform.position;
			this.myRB = base.transform.GetChild(0).GetComponent<Rigidbody>();
			this.raySpawnPoint = base.transform.GetChild(1).gameObject;
			this.myRB = base.GetComponent<Rigidbody>();
			this.myRenderer = base.GetComponent<SpriteRenderer>();
			this.myRenderer.color = this.spriteStartColor;
			this.SafeRelease();
		}
	}
	
	/// <summary>
	/// Before play, every spike runs PreStartSpikeCoroutine; after play, a NORMAL spike runs
	/// startSpikeCoroutine, and a RAYCASTER either restarts its ray loop if it is already out or
	/// slides out first, which starts the loop at the end.
	/// </summary>
	private void SafeRelease()
	{
		if (this.myType == spikeType.NORMAL)
		{
			if (this.isGameStarted)
			{
				if (this.reachedEnd)
				{
					base.StartCoroutine(this.startSpikeCoroutine());
					this.firstCheck2 = true;
				}
				else
				{
					base.StartCoroutine(this.startSpikeCoroutine());
					this.firstCheck1 = true;
				}
			}
			else
			{
				base.StartCoroutine(this.PreStartSpikeCoroutine());
				this.firstCheck = true;
			}
		}
		else if (this.isGameStarted)
		{
			if (this.reachedEnd)
			{
				this.firstCheck2 = true;
				// Stopping first keeps a second slowUpdate from running beside one already
				// started.
				this.stopAllCoroutinesAndInvokes();
				base.StartCoroutine(this.slowUpdate());
			}
			else
			{
				base.StartCoroutine(this.PreStartSpikeCoroutine());
				this.firstCheck1 = true;
			}
		}
		else
		{
			base.StartCoroutine(this.PreStartSpikeCoroutine());
			this.firstCheck = true;
		}
	}
	
	public void launchThisSpike()
	{
		if (this.isPaused)
		{
			return;
		}
		// Detaching lets the spike fly free of its parent; childCollided reattaches it.
		base.transform.parent = null;
		if (this.myType == spikeType.NORMAL)
		{
			if (this.reachedEnd)
			{
				this.source.Play();
				this.myRB.velocity = this.launchVelocity * new Vector3(Mathf.Cos(Mathf.Deg2Rad * this.startAngle), Mathf.Sin(Mathf.Deg2Rad * this.startAngle));
				// The spike stays on the Spikey layer set by takeToStart for 0.2 s, so it can
				// clear its parent before it collides as an obstacle.
				base.Invoke("changeLayerToCollideWithEveryone", 0.2f);
				this.isFired = true;
			}
			else
			{
				// A NORMAL spike launched before its slide finishes snaps to the spawn point and
				// marks the end as reached, so the recursive call takes the firing branch.
				base.transform.position = this.startPosition;
				this.reachedEnd = true;
				this.launchThisSpike();
			}
		}
		else
		{
			this.source.Play();
			this.myRB.velocity = this.launchVelocity * new Vector3(Mathf.Cos(Mathf.Deg2Rad * this.startAngle), Mathf.Sin(Mathf.Deg2Rad * this.startAngle));
			base.Invoke("changeLayerToCollideWithEveryone", 0.2f);
		}
	}
	
	private void changeLayerToNotCollideWithParent()
	{
		base.transform.gameObject.layer = LayerMask.NameToLayer("Spikey");
		base.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Spikey");
	}
	
	private void changeLayerToCollideWithEveryone()
	{
		base.transform.gameObject.layer = LayerMask.NameToLayer("Obstacles");
		base.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Obstacles");
	}
	
	private void generateSkullParticles(Vector3 colPoint)
	{
		GameObject skullParticles = Instantiate(this.redParts, colPoint, Quaternion.identity) as GameObject;
		ParticleSystem particles = skullParticles.GetComponent<ParticleSystem>();
		// Burst size follows this spike's x scale; the root system and every direct child are
		// scaled, so each direct child needs a ParticleSystem.
		particles.startSize = particles.startSize * base.transform.localScale.x;
		foreach (Transform child in skullParticles.transform)
		{
			ParticleSystem childParticles = child.GetComponent<ParticleSystem>();
			childParticles.startSize = childParticles.startSize * base.transform.localScale.x;
		}
	}

	private IEnumerator slowUpdate()
	{
		// Casts again every 0.1 s until stopped; it only idles while fired or paused, and only
		// stopAllCoroutinesAndInvokes ends it.
		while (true)
		{
			while (this.isFired || this.isPaused)
			{
				yield return new WaitForFixedUpdate();
			}
			this.RecalculateRaycasteAndProduceTrail();
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private void RecalculateRaycasteAndProduceTrail()
	{
		if (this.reachedEnd)
		{
			// The ray runs 1000 units from raySpawnPoint along the spike's right axis, the same
			// direction it is launched in.
			Ray ray = new Ray(this.raySpawnPoint.transform.position, base.transform.right);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit, 1000f))
			{
				// The first hit on anything other than Player is only recorded and drawn. After
				// that, the trail is redrawn only when the hit object changes, and a Player hit
				// turns the spike red, draws a red trail and fires it.
				if (this.trailEndGO != null || raycastHit.collider.tag == "Player")
				{
					if (this.trailEndGO != raycastHit.collider.gameObject)
					{
						this.trailEndGO = raycastHit.collider.gameObject;
						if (this.trailEndGO.tag == "Player")
						{
							this.myRenderer.color = this.spriteRedColor;
							this.CreateParticlesNew(this.raySpawnPoint.transform.position, raycastHit.point, true);
							// Clearing reachedEnd and stopping coroutines ends this ray loop
							// before launch; launchThisSpike fires a RAYCASTER without checking
							// reachedEnd.
							this.reachedEnd = false;
							this.stopAllCoroutinesAndInvokes();
							this.launchThisSpike();
						}
						else
						{
							this.CreateParticlesNew(this.raySpawnPoint.transform.position, raycastHit.point, false);
						}
					}
				}
				else
				{
					this.trailEndGO = raycastHit.collider.gameObject;
					this.CreateParticlesNew(this.raySpawnPoint.transform.position, raycastHit.point, false);
				}
			}
		}
	}
	
	private void CreateParticlesNew(Vector3 startPoint, Vector3 endPoint, bool isColliding)
	{
		if (this.trailParticles != null && this.trailParticles.Count > 0)
		{
			foreach (GameObject o in this.trailParticles)
			{
				Destroy(o);
			}
			this.trailParticles.Clear();
		}
		this.trailParticles = new ArrayList();
		// One trail piece per whole unit of ray length, each turned to the ray's angle, after the
		// earlier pieces are destroyed: a 4.2-unit ray gives 4 pieces.
		int numberOfParticles = (int)(endPoint - startPoint).magnitude;
		int interSperse = 1;
		Vector3 distance = (endPoint - startPoint).normalized / interSperse;
		for (int i = 1; i <= numberOfParticles * interSperse; i++)
		{
			GameObject o2 = Instantiate(this.trailPart, startPoint + distance * i / interSperse, Quaternion.identity) as GameObject;
			o2.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Rad2Deg * Mathf.Atan2((endPoint - startPoint).y, (endPoint - startPoint).x)));
			if (isColliding)
			{
				o2.GetComponent<SpriteRenderer>().color = new Color(0.8666667f, 0.26666668f, 0.26666668f, 0.43529412f);
			}
			this.trailParticles.Add(o2);
		}
	}
	
	/// <summary>
	/// Reattaches to the stored parent before takeToStart, which reads the parent's scale, then
	/// restarts the cycle through SafeRelease.
	/// </summary>
	public void childCollided(Vector3 colPoint)
	{
		base.transform.parent = this.myParent.transform;
		this.generateSkullParticles(colPoint);
		if (this.myType == spikeType.NORMAL)
		{
			this.takeToStart();
			this.SafeRelease();
		}
		else
		{
			this.takeToStart();
			this.SafeRelease();
			// Cleared after SafeRelease, so the ray loop started at the end of the slide does not
			// idle.
			this.isFired = false;
		}
	}
	
	/// <summary>
	/// Cancels every coroutine on this component and any pending launch; both type branches do the
	/// same.
	/// </summary>
	private void stopAllCoroutinesAndInvokes()
	{
		if (this.myType == spikeType.NORMAL)
		{
			base.StopAllCoroutines();
			if (base.IsInvoking("launchThisSpike"))
			{
				base.CancelInvoke("launchThisSpike");
			}
		}
		else
		{
			base.StopAllCoroutines();
			if (base.IsInvoking("launchThisSpike"))
			{
				base.CancelInvoke("launchThisSpike");
			}
		}
	}
	
	private void takeToStart()
	{
		base.transform.position = new Vector3(-100f, -100f, base.transform.position.z);
		this.myRB.velocity = Vector3.zero;
		this.changeLayerToNotCollideWithParent();
		Vector2 subVector = new Vector2(Mathf.Cos(Mathf.Deg2Rad * this.startAngle), Mathf.Sin(Mathf.Deg2Rad * this.startAngle));
		// Places the spike one direction unit back from its spawn point, scaled by the parent's x
		// scale; the parent must be set at this point.
		base.transform.position = this.startPosition - new Vector3(subVector.x, subVector.y, 0f) * base.transform.parent.localScale.x;
		this.reachedEnd = false;
		this.myRenderer.color = this.spriteStartColor;
		// Stopping last halts any slide, color fade, ray loop or pending launch left from the
		// previous cycle.
		this.stopAllCoroutinesAndInvokes();
	}
	
	public void OnPaused()
	{
		this.isPaused = true;
		this.pauseVel = this.myRB.velocity;
		this.myRB.velocity = Vector3.zero;
		// A pending launch is cancelled rather than suspended; onUnPaused schedules again through
		// SafeRelease.
		this.stopAllCoroutinesAndInvokes();
	}
	
	public void onUnPaused()
	{
		this.isPaused = false;
		this.myRB.velocity = this.pauseVel;
		// Only spikes still attached restart their cycle; a launched spike has no parent and keeps
		// its restored velocity. A NORMAL spike that is already out gets a fresh 2 to 8 s delay.
		if (base.transform.parent != null)
		{
			this.SafeRelease();
		}
	}
	
	public void PlayButtonClicked()
	{
		print("I am called");
		// Switches SafeRelease from the pre-play slide to the launch cycle.
		this.isGameStarted = true;
		this.SafeRelease();
	}
	
	private IEnumerator changeColor()
	{
		float progress = 0f;
		// Fades to red over changeTime at one step per fixed update: changeTime 4 gives 0.005 per
		// step, or 200 steps, about 4 s with a 0.02 s fixed step, matching the launch delay.
		float increment = this.smoothness / this.changeTime;
		while (progress < 1f)
		{
			while (this.isPaused)
			{
				yield return new WaitForFixedUpdate();
			}
			this.myRenderer.color = Color.Lerp(this.spriteStartColor, this.spriteRedColor, progress);
			progress += increment;
			yield return new WaitForFixedUpdate();
		}
		yield break;
	}
	
	/// <summary>
	/// Only NORMAL spikes act here: they slide out if needed, then schedule a launch after a random
	/// 2 to 8 s and start the red fade over the same time.
	/// </summary>
	private IEnumerator startSpikeCoroutine()
	{
		if (this.myType == spikeType.NORMAL)
		{
			if (!this.reachedEnd)
			{
				Vector2 subVector = new Vector2(Mathf.Cos(Mathf.Deg2Rad * this.startAngle), Mathf.Sin(Mathf.Deg2Rad * this.startAngle));
				// Pulls back by the parent's x scale along the angle, then moves 1/20 unit per
				// fixed update until within about 0.32 units (squared distance 0.1) of the spawn
				// point. With scale 1 that takes 14 steps; after takeToStart the spike starts one
				// more offset back, so it takes 34.
				base.transform.position = base.transform.position - new Vector3(subVector.x, subVector.y, 0f) * base.transform.parent.localScale.x;
				this.myRenderer.color = this.spriteStartColor;
				while ((base.transform.position - this.startPosition).sqrMagnitude > 0.1f)
				{
					while (this.isPaused)
					{
						yield return new WaitForFixedUpdate();
					}
					base.transform.position = base.transform.position + new Vector3(subVector.x, subVector.y, 0f) / 20f;
					yield return new WaitForFixedUpdate();
				}
			}
			this.reachedEnd = true;
			this.changeTime = UnityEngine.Random.Range(2f, 8f);
			// StopAllCoroutines runs before the new Invoke and changeColor start, so those two
			// stay active.
			if (base.IsInvoking("launchThisSpike"))
			{
				base.CancelInvoke("launchThisSpike");
				base.StopAllCoroutines();
			}
			base.Invoke("launchThisSpike", this.changeTime);
			base.StartCoroutine(this.changeColor());
		}
		yield break;
	}
	
	/// <summary>
	/// Does the same slide as startSpikeCoroutine, but also ends early once reachedEnd is set, for
	/// example by a launch; for a RAYCASTER it then starts the ray loop.
	/// </summary>
	private IEnumerator PreStartSpikeCoroutine()
	{
		if (this.myType == spikeType.NORMAL)
		{
			Vector2 subVector = new Vector2(Mathf.Cos(Mathf.Deg2Rad * this.startAngle), Mathf.Sin(Mathf.Deg2Rad * this.startAngle));
			base.transform.position = base.transform.position - new Vector3(subVector.x, subVector.y, 0f) * base.transform.parent.localScale.x;
			this.myRenderer.color = this.spriteStartColor;
			while ((base.transform.position - this.startPosition).sqrMagnitude > 0.1f && !this.reachedEnd)
			{
				while (this.isPaused)
				{
					yield return new WaitForFixedUpdate();
				}
				base.transform.position = base.transform.position + new Vector3(subVector.x, subVector.y, 0f) / 20f;
				yield return new WaitForFixedUpdate();
			}
			this.reachedEnd = true;
		}
		else
		{
			Vector2 subVector = new Vector2(Mathf.Cos(Mathf.Deg2Rad * this.startAngle), Mathf.Sin(Mathf.Deg2Rad * this.startAngle));
			base.transform.position = base.transform.position - new Vector3(subVector.x, subVector.y, 0f) * base.transform.parent.localScale.x;
			this.myRenderer.color = this.spriteStartColor;
			while ((base.transform.position - this.startPosition).sqrMagnitude > 0.1f && !this.reachedEnd)
			{
				while (this.isPaused)
				{
					yield return new WaitForFixedUpdate();
				}
				base.transform.position = base.transform.position + new Vector3(subVector.x, subVector.y, 0f) / 20f;
				yield return new WaitForFixedUpdate();
			}
			this.reachedEnd = true;
			base.StartCoroutine(this.slowUpdate());
		}
		yield break;
	}
	
	public enum spikeType
	{
		NORMAL,
		RAYCASTER
	}
}
