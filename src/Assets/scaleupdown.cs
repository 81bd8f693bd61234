/*
 * Pulses the object's scale between about 2 and 3 forever with two coroutines that start each
 * other in turn, one step per physics tick; PlayerControllerM's pause events freeze the pulse
 * without ending the loop.
 */
using UnityEngine;
using System.Collections;

public class scaleupdown : MonoBehaviour {
    public bool isPause;
	// Use this for initialization
	void Start () {
        StartCoroutine(scaledown());
	
	}

    // Update is called once per frame
    void Update () {
	
	}

    IEnumerator scaledown()
    {
        while (transform.localScale.x > 2.1f)
        {
            if (!isPause) {
                // Each step moves 5% of the remaining gap toward 2 (x=3 becomes 2.95), so the loop
                // stops at 2.1 rather than waiting on a value it never reaches.
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(2f, 2f,2f), 0.05f);
          }
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(scaleup());
   }

    IEnumerator scaleup()
    {
        while (transform.localScale.x < 2.9f)
        {
            if (!isPause)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(3f, 3f, 3f), 0.05f);
            }
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(scaledown());
    }

    public void OnEnable()
    {
        // Unsubscribing in OnDisable stops a disabled object from receiving pause events.
        PlayerControllerM.OnPaused += PauseBlackParticle;
        PlayerControllerM.OnUnPaused += UnPauseBlackParticle;

    }
    public void OnDisable()
    {
        PlayerControllerM.OnPaused -= PauseBlackParticle;
        PlayerControllerM.OnUnPaused -= UnPauseBlackParticle;
    }
    void PauseBlackParticle()
    {
        isPause = true;
    }
    void UnPauseBlackParticle()
    {
        isPause = false;
    }

}
