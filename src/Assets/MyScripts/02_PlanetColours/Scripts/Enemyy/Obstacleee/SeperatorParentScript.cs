/*
 * Replaces this object's sprite with an N by N grid of smallSeperators children and cycles them
 * between moving apart and moving back. In RANDOM mode the play event starts an Invoke chain that
 * alternates separating and returning after random delays based on statechangetime. In DISTANCE
 * mode a radius sprite marks a circle of radiusSize; while the player is inside it, FixedUpdate
 * blinks the circle toward red, and after blinktime blinks the pieces separate. They come back
 * after a delay and the circle reappears. While paused, a scheduled step only reschedules itself
 * and leaves the pieces where they are.
 */
using System;
using System.Collections;
using UnityEngine;

public class SeperatorParentScript : MonoBehaviour
{
	AudioSource[] sources;

	/// <summary>
	/// RANDOM separates on a timer after play; DISTANCE separates only after the player stays
	/// inside the radius long enough.
	/// </summary>
	public enum seperatorType
	{
		RANDOM, DISTANCE
	}

	public GameObject singleSeperator;
    public GameObject refToRadius;

    [Range(2,20)]
    public int noOfSmallSeperatorsInCurrentXScale;
	public seperatorType myType;

	ArrayList allSmallSeperators;
    PlayerControllerM playerGO;
    bool isSeperated;
    GameObject myRadius;
	SpriteRenderer radSprite;
    public bool isDifficultyLevel;
	Color radColor;
	int blinkCount;

	/// <summary>
	/// Blend factor from the radius colour to red; it climbs by incrementVal each physics step and
	/// wraps to 0 to count one blink.
	/// </summary>
	float progress;


    public int blinktime = 10;
    public int statechangetime = 5;
    public float enemiesMovementSpeed = 3;
    public float radiusSize = 4;
    float incrementVal = 0.1f;

    public bool isPause;

	// Use this for initialization
	void Start()
	{
		sources = this.GetComponents<AudioSource>();
		CreateSmallSeperators();

        if (!isDifficultyLevel)
        {
            playerGO =  GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerM>();
        }
        if (myType == seperatorType.DISTANCE)
        {
            // The radius sprite is scaled to radiusSize * 2, a diameter, to match the distance
            // test in FixedUpdate.
            myRadius = Instantiate(refToRadius, transform.position, Quaternion.identity) as GameObject;
			radSprite = myRadius.GetComponent<SpriteRenderer> ();
            myRadius.transform.localScale = Vector3.one * radiusSize * 2;
			radColor = radSprite.color;
        }
	}

	public void startThis ()
	{
		if (myType == seperatorType.DISTANCE)
        {

        }
        else
        {
            // Integer Range excludes the upper bound, so statechangetime 5 gives a first delay of
            // 5, 6 or 7 seconds.
            Invoke("seperateTheSeperators", UnityEngine.Random.Range(statechangetime, statechangetime + 3)); 
        }
	}

	void seperateTheSeperators()
	{
        if (!isPause)
        {
            sources[1].enabled = true;
            foreach (smallSeperators x in allSmallSeperators)
            {
                    x.startMoving();
            }
            isSeperated = true;
            if (myType == seperatorType.DISTANCE)
            {
                myRadius.GetComponent<SpriteRenderer>().enabled = false;
            }
            else
            {
            }
        }
		// Scheduled even when paused, so the cycle keeps running and retries once play resumes.
		Invoke("makeThemComeBack", UnityEngine.Random.Range(statechangetime, statechangetime+5)); 
	}

	void makeThemComeBack()
	{
        if (!isPause)
        {
            foreach (smallSeperators x in allSmallSeperators)
            {
                x.moveBack();
            }
            isSeperated = false;
            sources[1].enabled = false;
        }
		// RANDOM always schedules the next separation. In DISTANCE mode isSeperated is still true
		// only if this step was paused, so it retries; otherwise the radius is shown again and
		// FixedUpdate waits for the player.
		if (myType == seperatorType.RANDOM) {
			Invoke ("seperateTheSeperators", UnityEngine.Random.Range (statechangetime, statechangetime+2) );
		} else if (isSeperated) {
			Invoke ("makeThemComeBack", UnityEngine.Random.Range (statechangetime, statechangetime+5) );
		} else {
			myRadius.GetComponent <SpriteRenderer>().enabled = true;
		}
	}


	/// <summary>
	/// will create smallSeperators based on localscale of this GO
	/// </summary>
	void CreateSmallSeperators ()
	{
		// With an x scale of 2 and 4 pieces per side, each piece is 0.5 units across.
		float smallSeperatorScale = this.transform.localScale.x / noOfSmallSeperatorsInCurrentXScale;
		GetComponent<SpriteRenderer>().enabled = false;

		allSmallSeperators = new ArrayList ();

		for (int i = 0; i < noOfSmallSeperatorsInCurrentXScale; i++) {
			for (int j = 0; j < noOfSmallSeperatorsInCurrentXScale; j++) {
				GameObject temp = Instantiate (singleSeperator, Vector3.zero, transform.rotation) as GameObject;
				temp.transform.localScale = Vector3.one * smallSeperatorScale;
				temp.transform.parent = this.transform;
				// Grid cells are centred in the parent's unit local square; with the numbers
				// above, the step is 0.25 and the positions are -0.375, -0.125, 0.125 and 0.375.
				// The next line zeroes the z offset left by subtracting Vector3.one / 2.
				temp.transform.localPosition = new Vector3 (j * smallSeperatorScale / transform.localScale.x, i * smallSeperatorScale / transform.localScale.x, 0) - Vector3.one / 2 + Vector3.one * smallSeperatorScale / transform.localScale.x / 2; 
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y, 0);
				allSmallSeperators.Add (temp.GetComponent<smallSeperators> ());
                temp.GetComponent<smallSeperators>().moveSpeed = enemiesMovementSpeed;
			}
		}
	}

    void blinkAndRelease()
    {
        // Once blinktime blinks are done, the pieces separate, the warning sound gives way to the
        // separation sound, and the blink state is cleared for the next approach.
        if (blinkCount == blinktime)
		{	
			seperateTheSeperators ();
			sources [0].enabled = false;
			sources [1].enabled = true;
            resetProgress();
        }
		else
		{
			// At 0.1 per physics step, progress passes 1 after about eleven steps, so one blink
			// takes roughly eleven FixedUpdate calls.
			progress += incrementVal;
			radSprite.color = Color.Lerp (radColor, Color.red, progress);
			if (progress > 1) {
				blinkCount++;
				progress = 0;
			}
		}
    }

    void resetProgress(){
		progress = 0;
		radSprite.color = radColor;
		blinkCount = 0;
    }

    void FixedUpdate()
    {
        if (isPause)
        {
            return;
        }
        if (!isSeperated && myType == seperatorType.DISTANCE)
        {
            // This check only runs while the pieces are together. Leaving the radius before the
            // blinks finish silences both sources and restarts the count.
            if ((playerGO.transform.position - transform.position).magnitude < radiusSize)
            {
				sources[0].enabled = true;
                blinkAndRelease();
            }
            else
            {
                sources[0].enabled = false;
                sources[1].enabled = false;
				resetProgress ();
            }
        }
    }

	private void OnEnable ()
	{
		maingamescript.onPlayClicked += startThis;
		PlayerControllerM.OnPaused += PauseJumperEnemy;
		PlayerControllerM.OnUnPaused += UnPauseJumperEnemy;
	}

	private void OnDisable ()
	{
		maingamescript.onPlayClicked -= startThis;
		PlayerControllerM.OnPaused -= PauseJumperEnemy;
		PlayerControllerM.OnUnPaused -= UnPauseJumperEnemy;
	}

    public void PauseJumperEnemy()
    {
        isPause = true;
    }

    public void UnPauseJumperEnemy()
    {
        isPause = false;
    }

}
