/*
 * Drives a moving enemy that starts in a random direction at speedofenemy and turns each frame to
 * face its velocity. A coroutine checks every half second and restores the full speed if it has
 * dropped below 5. Pause and unpause events from PlayerControllerM, subscribed while the object is
 * enabled, store and zero the velocity and rotation, then put them back. Collisions play a sound
 * that is quieter when the main camera is zoomed out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class movingEnemyScript : MonoBehaviour
{
	Rigidbody enemy;
    public float speedofenemy;
    AudioSource source;
    public bool isDifficultyLevel;

    public bool isPause;
    Vector3 pauseVelocity;
    Vector3 pauseEulerAngles;

    /// <summary>
    /// Trail time after scaling, read in Start, so unpausing restores the scaled value and not the
    /// prefab value.
    /// </summary>
    float trailTime;

    private void OnEnable()
    {
        PlayerControllerM.OnPaused += PauseMovingEnemy;
        PlayerControllerM.OnUnPaused += UnPauseMovingEnemy;
    }

    private void OnDisable()
    {
        PlayerControllerM.OnPaused -= PauseMovingEnemy;
        PlayerControllerM.OnUnPaused -= UnPauseMovingEnemy;
    }

    // Use this for initialization
    void Start()
	{
		source = this.GetComponent<AudioSource>();
        enemy = GetComponent<Rigidbody>();
        // Picks a random angle in degrees and turns it into an XY velocity of length speedofenemy,
        // e.g. 90 gives (0, speedofenemy).
        float angle = UnityEngine.Random.Range(0, 360);
		enemy.velocity = new Vector2(speedofenemy * Mathf.Cos(Mathf.Deg2Rad * angle), speedofenemy * Mathf.Sin(Mathf.Deg2Rad * angle));
		// This must run before trailTime is read below, because it can change the trail time.
		setTrailSizeFromEnemyScale ();
        StartCoroutine(checkmagnitude());
        trailTime = GetComponent<TrailRenderer>().time;
    }


    // Update is called once per frame
    void Update()
    {
        if (isPause)
        {
            this.transform.eulerAngles = Vector3.zero;
            return;
        }
        float a = Mathf.Atan2(enemy.velocity.y, enemy.velocity.x) * Mathf.Rad2Deg;
        transform.eulerAngles = new Vector3(0, 0, a);
    }

    /// <summary>
    /// While paused it waits each physics step, so speed is not forced back while the velocity is
    /// held at zero.
    /// </summary>
    IEnumerator checkmagnitude()
    {
        while (isPause)
        {
            yield return new WaitForFixedUpdate();
        }
        if (!isPause)
        {
            // Keeps the current heading and only sets the length back to speedofenemy.
            if (enemy.velocity.magnitude < 5)
            {
                float anglecurrent = Mathf.Atan2(enemy.velocity.y, enemy.velocity.x);
                enemy.velocity = new Vector2(speedofenemy * Mathf.Cos(anglecurrent), speedofenemy * Mathf.Sin(anglecurrent));
            }
        }
        yield return new WaitForSeconds(0.5f);
        // Starts a fresh copy of itself after the wait, so the check repeats every 0.5 seconds
        // while the object runs.
        StartCoroutine(checkmagnitude());
    }

	void setTrailSizeFromEnemyScale()
	{
		// Scale 0.5 is the reference size, so a localScale.x of 1 doubles the width, the time and
		// the particle size.
		if (!isDifficultyLevel) {
			this.GetComponent<TrailRenderer> ().startWidth = this.GetComponent<TrailRenderer> ().startWidth * (transform.localScale.x / 0.5f);
			this.GetComponent<TrailRenderer> ().time = this.GetComponent<TrailRenderer> ().time * (transform.localScale.x/0.5f);
		}

		transform.GetChild (0).GetComponent<ParticleSystem> ().startSize = transform.GetChild (0).GetComponent<ParticleSystem> ().startSize * (transform.localScale.x/0.5f);
	}

    private void OnCollisionEnter(Collision coll)
    {
        if (Camera.main.orthographicSize > 11)
        {
            source.volume = 0.1f;
        }
        else
        {
            source.volume = 1f;
        }
        source.Play();
    }

    public void PauseMovingEnemy()
    {
        isPause = true;
        // An infinite trail time stops the trail from fading while the enemy is paused.
        this.GetComponent<TrailRenderer>().time = Mathf.Infinity;
        pauseVelocity = GetComponent<Rigidbody>().velocity;
        GetComponent<Rigidbody>().velocity = Vector2.zero;

        pauseEulerAngles = transform.eulerAngles;
        transform.eulerAngles = Vector3.zero;
    }

    public void UnPauseMovingEnemy()
    {
        isPause = false;
        this.GetComponent<TrailRenderer>().time = trailTime;
        GetComponent<Rigidbody>().velocity = pauseVelocity;
        transform.eulerAngles = pauseEulerAngles;
    }
}
