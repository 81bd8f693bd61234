/*
 * Runs a chasing enemy with the same drift, engage and chase cycle as the triangle pursuer.
 * checkmagnitude polls every 0.5 s until the player is within 10 times the x scale, then
 * checkdistance steers at the player every 0.01 s while speedup raises speed every 0.25 s. The
 * shared reset flag, set by collisions, player death or a blocked line of sight, ends the chase
 * and restarts checkmagnitude. A playsound flag makes the alert sound play only on the first
 * engagement after each reset. The trail is scaled to the enemy size once at start, and pause
 * events from PlayerControllerM store and restore velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class followingEnemy : MonoBehaviour
{
	AudioSource[] source;
    Rigidbody enemy;
    GameObject player;
    public bool reset;
    public float speedofenemy;
    float initialspeed;
    public Transform raypoint;
    public GameObject outercircle;
    public Color spritePurpleColor;
    public Color spriteRedColor;
    public float followspeedincrement;
    public LayerMask layers;
    float anglecurrent;
    bool following;
	public Transform trail;
    /// <summary>
    /// Armed by every path that sets reset and cleared when the alert plays, so the alert plays
    /// once per engagement and not on the first one after Start.
    /// </summary>
    bool playsound;

    public bool isPause;
    Vector3 pauseVelocity;

    float trailTime;

    // Use this for initialization
    void Start()
    {
        playsound = false;
        source = this.GetComponents<AudioSource>();
        initialspeed = speedofenemy;
        following = false;
        player = GameObject.FindGameObjectWithTag("Player");
        enemy = GetComponent<Rigidbody>();
        float angle = UnityEngine.Random.Range(0, 360);
        enemy.velocity = new Vector2(speedofenemy * Mathf.Cos(Mathf.Deg2Rad * angle), speedofenemy * Mathf.Sin(Mathf.Deg2Rad * angle));
        // Done once before the first poll, so the trail and particles match the scale the enemy
        // starts with.
        setTrailSizeFromEnemyScale();
        StartCoroutine(checkmagnitude());
        reset = false;
        trailTime = GetComponent<TrailRenderer>().time;
    }

    private void OnEnable()
    {
        PlayerControllerM.onPlayerDead += PlayerDead;
        PlayerControllerM.OnPaused += PauseFollowingEnemy;
        PlayerControllerM.OnUnPaused += UnPauseFollowingEnemy;
    }

    private void OnDisable()
    {
        PlayerControllerM.onPlayerDead -= PlayerDead;
        PlayerControllerM.OnPaused -= PauseFollowingEnemy;
        PlayerControllerM.OnUnPaused -= UnPauseFollowingEnemy;
    }

    private void OnCollisionEnter(Collision coll)
    {
        // No pause check here, so a collision during a pause still plays the hit sound and can set
        // reset.
        if (Camera.main.orthographicSize > 11)
        {
            source[0].volume = 0.1f;
        }
        else
        {
            source[0].volume = 1f;
        }
        source[0].Play();
        if (coll.gameObject.tag == "Player")
        {
            following = false;
            playsound = true;
            // Reset stops the chase on checkdistance's next tick and ends speedup; unlike a
            // pursuer hit, a player hit also zeroes velocity at once.
            reset = true;
            speedofenemy = initialspeed;
            StopCoroutine(checkdistance());
            StopCoroutine(checkmagnitude());
            enemy.velocity = new Vector3(0, 0, 0);
        }
        else if (coll.gameObject.layer == LayerMask.NameToLayer("PersuerEnemies"))
        {
            StopCoroutine(checkdistance());
            StopCoroutine(checkmagnitude());
            following = false;
            reset = true;
            playsound = true;
            speedofenemy = initialspeed;
        }
    }

    public void PlayerDead()
    {
        reset = true;
        playsound = true;
        speedofenemy = initialspeed;
        // Stopping all coroutines leaves only the checkmagnitude loop started on the next line
        // running.
        StopAllCoroutines();
        following = false;
        outercircle.GetComponent<SpriteRenderer>().color = spritePurpleColor;
        enemy.velocity = new Vector3(0, 0, 0);
        StartCoroutine(checkmagnitude());
    }


    // Update is called once per frame
    void Update()
    {
        if (isPause)
        {
            // Unlike the triangle pursuer, the rotation is left as it was during a pause.
            return;
        }
        anglecurrent = Mathf.Atan2(enemy.velocity.y, enemy.velocity.x) * Mathf.Rad2Deg;
        transform.eulerAngles = new Vector3(0, 0, anglecurrent);

        // If a 20-unit ray toward the player first hits something else, the chase is dropped and
        // the alert is armed again; there are no speed-up visuals to undo.
        Ray ray = new Ray(raypoint.transform.position, (player.transform.position - transform.position));
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 20, layers))
        {
            if (hit.collider.gameObject.tag != "Player")
            {
                reset = true;
                playsound = true;
                speedofenemy = initialspeed;
                outercircle.GetComponent<SpriteRenderer>().color = spritePurpleColor;
            }
        }
    }

    IEnumerator checkmagnitude()
    {
        while (isPause)
        {
            yield return new WaitForFixedUpdate();
        }
        // A stopped or slowed enemy is relaunched at speedofenemy, keeping its current direction
        // once following is true.
        if (enemy.velocity.magnitude < initialspeed)
        {
            if (following)
            {
                anglecurrent = Mathf.Atan2(enemy.velocity.y, enemy.velocity.x);
            }
            enemy.velocity = new Vector2(speedofenemy * Mathf.Cos(anglecurrent), speedofenemy * Mathf.Sin(anglecurrent));
            following = true;
        }
        yield return new WaitForSeconds(0.5f);
        // With an x scale of 0.5 the chase starts within 5 units of the player.
        if ((player.transform.position - transform.position).magnitude > transform.localScale.x * 10)
        {
            StartCoroutine(checkmagnitude());
        }
        else
        {
            reset = false;
            // Plays the alert, at 0.1 volume if the camera size is above 11, only when a reset has
            // re-armed it.
            if (playsound)
            {
                playsound = false;
                if (Camera.main.orthographicSize > 11)
                {
                    source[1].volume = 0.1f;
                }
                else
                {
                    source[1].volume = 1f;
                }
                source[1].Play();
            }
            outercircle.GetComponent<SpriteRenderer>().color = spriteRedColor;
            speedofenemy = initialspeed;
            StartCoroutine(checkdistance());
            StartCoroutine(speedup());
        }
    }

    IEnumerator checkdistance()
    {
        while (isPause)
        {
            yield return new WaitForFixedUpdate();
        }
        // Aims from the enemy toward the player: the angle is taken from player to enemy and both
        // components are negated.
        anglecurrent = Mathf.Atan2((transform.position - player.transform.position).y, (transform.position - player.transform.position).x);
        enemy.velocity = new Vector2(-1 * speedofenemy * Mathf.Cos(anglecurrent), -1 * speedofenemy * Mathf.Sin(anglecurrent));
        yield return new WaitForSeconds(0.01f);
        if (!reset)
        {
            StartCoroutine(checkdistance());
        }
        else
        {
            following = false;
            reset = false;
            outercircle.GetComponent<SpriteRenderer>().color = spritePurpleColor;
            enemy.velocity = new Vector3(0, 0, 0);
            StartCoroutine(checkmagnitude());
        }
    }

    /// <summary>
    /// This speedup has no pause wait and no visual change; it only adds followspeedincrement every
    /// 0.25 s until reset is seen.
    /// </summary>
    IEnumerator speedup()
    {
        if (!reset)
        {
            speedofenemy += followspeedincrement;
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(speedup());
        }
    }

    void setTrailSizeFromEnemyScale()
    {
		// Multiplies the trail width and lifetime and the child 0 particle start size by x scale /
		// 0.5, so a scale of 0.25 halves them.
		trail.GetComponent<TrailRenderer>().startWidth = GetComponent<TrailRenderer> ().startWidth * (transform.localScale.x / 0.5f); 
		trail.GetComponent<TrailRenderer>().time = GetComponent<TrailRenderer>().time * (transform.localScale.x/0.5f);

		transform.GetChild (0).GetComponent<ParticleSystem> ().startSize = transform.GetChild (0).GetComponent<ParticleSystem> ().startSize * (transform.localScale.x/0.5f);
    }

    public void PauseFollowingEnemy()
    {
        isPause = true;
        // Infinite trail time stops the trail from fading while the stored velocity is held.
        this.GetComponent<TrailRenderer>().time = Mathf.Infinity;
        pauseVelocity = GetComponent<Rigidbody>().velocity;
        GetComponent<Rigidbody>().velocity = Vector2.zero;
    }

    public void UnPauseFollowingEnemy()
    {
        isPause = false;
        this.GetComponent<TrailRenderer>().time = trailTime;
        GetComponent<Rigidbody>().velocity = pauseVelocity;
    }
}
