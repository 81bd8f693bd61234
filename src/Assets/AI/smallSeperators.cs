/*
 * Drives an enemy that waits at its spawn pose, drifts under physics at a constant speed in a
 * random direction after startMoving, and glides back to that pose after moveBack. startMoving
 * starts checkmagnitude, which holds the speed at moveSpeed, while Update turns the body toward
 * its velocity. When the enemy is not moving, Update clears the trail every frame. The
 * TrailRenderer on the child named "trail" has its width and lifetime scaled here, and its time is
 * changed on pause, on clear and on resume. Pause and resume come from the static
 * PlayerControllerM events, subscribed while enabled, and both coroutines idle while isPause is
 * set.
 */
using System;
using System.Collections;
using UnityEngine;

public class smallSeperators : MonoBehaviour
{
	public float moveSpeed = 3f;
	
	/// <summary>
	/// Together with changeTime, sets the progress added per fixed step of the return glide: 0.02 /
	/// 1 = 0.02, so the glide takes 50 fixed steps.
	/// </summary>
	private float smoothness = 0.02f;
	
	private float changeTime = 1f;
	
	private bool isMoving;
	
	private Vector3 startPos;
	
	private Quaternion startRotation;
	
	private Rigidbody myRb;
	
	private Animator eyeBallAnimator;
	
	public GameObject trailPart;
	
	/// <summary>
	/// Dotted-trail objects built by CreateParticlesNew; each one is destroyed before a new set is
	/// built or when the trail is cleared.
	/// </summary>
	private ArrayList trailParticles;
	
	private bool istrailCleared = true;
	
	private float ObjectTrailTime;
	
	private float trailStartWidth;
	
	public bool isPause;
	
	private Vector3 pauseVelocity;
	
	/// <summary>
	/// Read in Start after setTrailSizeFromEnemyScale has run, so it holds the doubled lifetime: a
	/// prefab time of 0.5 gives 1, and resuming from pause restores that.
	/// </summary>
	private float trailTime;
	
	private void Start()
	{
		this.myRb = base.GetComponent<Rigidbody>();
		this.startPos = base.transform.position;
		this.startRotation = base.transform.rotation;
		// ObjectTrailTime and trailStartWidth keep the unscaled prefab values, so every call to
		// setTrailSizeFromEnemyScale scales from the same base.
		this.ObjectTrailTime = ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().time;
		this.trailStartWidth = ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().startWidth;
		this.setTrailSizeFromEnemyScale();
		this.eyeBallAnimator = base.GetComponent<Animator>();
		this.BlinkRandomnly();
		this.trailTime = ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().time;
	}

	public void startMoving()
	{
		this.isMoving = true;
		this.setTrailSizeFromEnemyScale();
		this.eyeBallAnimator.SetBool("following", true);
		float angle = UnityEngine.Random.Range(0, 360);
		// Since cos² + sin² = 1, the starting speed is exactly moveSpeed whatever random integer
		// is drawn.
		this.myRb.velocity = new Vector2(this.moveSpeed * Mathf.Cos(angle), this.moveSpeed * Mathf.Sin(angle));
		// Physics takes over only after the velocity is set; moveBack turns kinematic back on so
		// the glide can set the transform directly.
		this.myRb.isKinematic = false;
		base.StartCoroutine(this.checkmagnitude());
	}
	
	public void moveBack()
	{
		this.eyeBallAnimator.SetBool("following", false);
		this.isMoving = false;
		this.myRb.isKinematic = true;
		base.StartCoroutine(this.moveBackToInitialPosition());
	}
	
	private IEnumerator checkmagnitude()
	{
		while (this.isMoving)
		{
			while (this.isPause)
			{
				yield return new WaitForFixedUpdate();
			}
			// Speed drift, for example after a bounce, is corrected every 0.2 s by rebuilding the
			// velocity at moveSpeed along its current direction: velocity (3, 4) with moveSpeed 3
			// becomes (1.8, 2.4).
			if (this.myRb.velocity.magnitude < this.moveSpeed || this.myRb.velocity.magnitude > this.moveSpeed)
			{
				float anglecurrent = Mathf.Atan2(this.myRb.velocity.y, this.myRb.velocity.x);
				this.myRb.velocity = new Vector2(this.moveSpeed * Mathf.Cos(anglecurrent), this.moveSpeed * Mathf.Sin(anglecurrent));
			}
			yield return new WaitForSeconds(0.2f);
		}
		yield break;
	}
	
	private IEnumerator moveBackToInitialPosition()
	{
		float progress = 0f;
		float increment = this.smoothness / this.changeTime;
		Vector3 transCurrPosition = base.transform.position;
		Quaternion currentRotation = base.transform.rotation;
		// Lerps from the pose captured when the glide began, not from the live pose; the
		// assignments after the loop snap exactly to the spawn pose because progress can step past
		// 1.
		while (progress < 1f)
		{
			while (this.isPause)
			{
				yield return new WaitForFixedUpdate();
			}
			base.transform.position = Vector3.Lerp(transCurrPosition, this.startPos, progress);
			base.transform.rotation = Quaternion.Lerp(currentRotation, this.startRotation, progress);
			progress += increment;
			yield return new WaitForFixedUpdate();
		}
		base.transform.position = this.startPos;
		base.transform.rotation = this.startRotation;
		yield break;
	}
	
	private void Update()
	{
		if (this.isPause)
		{
			return;
		}
		if (this.isMoving)
		{
			// Subtracting 90 degrees points the sprite's local up axis, rather than its right
			// axis, along the velocity.
			base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Rad2Deg * Mathf.Atan2(this.myRb.velocity.y, this.myRb.velocity.x) - 90f));
		}
		else
		{
			// Runs every frame while idle, so the trail time stays 0 until startMoving rescales
			// it; during a pause this is skipped, so the trail keeps its infinite time.
			this.clearTrail();
		}
	}
	
	private void CreateParticlesNew(Vector3 startPoint, Vector3 endPoint, bool isColliding)
	{
		this.istrailCleared = false;
		if (this.trailParticles != null && this.trailParticles.Count > 0)
		{
			foreach (GameObject o in this.trailParticles)
			{
				Destroy(o);
			}
			this.trailParticles.Clear();
		}
		this.trailParticles = new ArrayList();
		// One piece per whole unit of distance, placed 1, 2, ... units from startPoint: a 3.7-unit
		// span gives 3 pieces, and a span under 1 unit gives none.
		int numberOfParticles = (int)(endPoint - startPoint).magnitude;
		int interSperse = 1;
		Vector3 distance = (endPoint - startPoint).normalized / interSperse;
		for (int i = 1; i <= numberOfParticles * interSperse; i++)
		{
			GameObject o2 = Instantiate(this.trailPart, startPoint + distance * i / interSperse, Quaternion.identity) as GameObject;
			Debug.Log("Calling1__---_-_-------___111111");
			o2.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Rad2Deg * Mathf.Atan2((endPoint - startPoint).y, (endPoint - startPoint).x)));
			if (isColliding)
			{
				// Trails marked as colliding get a translucent red tint; all others keep the
				// prefab color.
				o2.GetComponent<SpriteRenderer>().color = new Color(0.8666667f, 0.26666668f, 0.26666668f, 0.43529412f);
			}
			this.trailParticles.Add(o2);
		}
	}
	
	private void clearTrail()
	{
		this.istrailCleared = true;
		ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().time = 0f;
		if (this.trailParticles != null && this.trailParticles.Count > 0)
		{
			foreach (GameObject o in this.trailParticles)
			{
				Destroy(o);
			}
			this.trailParticles.Clear();
		}
	}
	
	private void BlinkRandomnly()
	{
		if (!this.isMoving)
		{
			this.eyeBallAnimator.SetTrigger("blink");
		}
		// Reschedules itself every 1 to 9 whole seconds for the life of the object; a blink is
		// triggered only while the enemy is not moving.
		base.Invoke("BlinkRandomnly", UnityEngine.Random.Range(1, 10));
	}
	
	private void setTrailSizeFromEnemyScale()
	{
		ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().startWidth = this.trailStartWidth * base.transform.lossyScale.x;
		// Width follows the world x scale, and lifetime is set to twice ObjectTrailTime.
		ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().time = this.ObjectTrailTime / 0.5f;
	}
	
	private void OnEnable()
	{
		PlayerControllerM.OnPaused += this.PauseJumperEnemy;
		PlayerControllerM.OnUnPaused += this.UnPauseJumperEnemy;
	}
	
	private void OnDisable()
	{
		PlayerControllerM.OnPaused -= this.PauseJumperEnemy;
		PlayerControllerM.OnUnPaused -= this.UnPauseJumperEnemy;
	}
	
	public void PauseJumperEnemy()
	{
		this.isPause = true;
		// Velocity is saved and zeroed instead of making the body kinematic; UnPauseJumperEnemy
		// puts it back.
		this.pauseVelocity = this.myRb.velocity;
		this.myRb.velocity = Vector2.zero;
		// An infinite lifetime stops the existing trail points from fading while the enemy is
		// frozen.
		ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().time = float.PositiveInfinity;
	}
	
	public void UnPauseJumperEnemy()
	{
		this.isPause = false;
		this.myRb.velocity = this.pauseVelocity;
		ExtensionMethods.findChildInHirarchyWithName(base.transform, "trail").GetComponent<TrailRenderer>().time = this.trailTime;
	}
}
