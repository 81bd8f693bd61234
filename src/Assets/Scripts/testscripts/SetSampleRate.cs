/*
 * Sets the Animator's playback speed to a given rate divided by 60, once at start and again on
 * each later call.
 */
using UnityEngine;

public class SetSampleRate : MonoBehaviour
{
    public float sampleRate;
    private Animator anim;
    void Start()
    {
		// The field is overwritten with the divided value, so an inspector value of 30 becomes
		// 0.5.
		sampleRate=sampleRate/60;
		anim = GetComponent<Animator>();
		anim.speed = sampleRate;
    }

    // Update is called once per frame
    void Update()
    {
    }
	/// <summary>
	/// Takes an undivided rate, so 120 gives speed 2, and it leaves sampleRate unchanged.
	/// </summary>
	public void changeSamepleRate(float rate){
		anim.speed = rate/60;
	}
	
}
