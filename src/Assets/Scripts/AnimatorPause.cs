/*
 * Freezes this object's Animator during a pause and restores its earlier speed on unpause,
 * listening to PlayerControllerM's static events only while the component is enabled.
 */
using UnityEngine;

public class AnimatorPause : MonoBehaviour
{
	public float pauseSpeed;
	
	public void OnEnable()
	{
		PlayerControllerM.OnPaused += this.PauseAnimator;
		PlayerControllerM.OnUnPaused += this.UnPauseAnimator;
	}
	
	public void OnDisable()
	{
		PlayerControllerM.OnPaused -= this.PauseAnimator;
		PlayerControllerM.OnUnPaused -= this.UnPauseAnimator;
	}
	
	private void PauseAnimator()
	{
		// The current speed is saved first, so unpause restores it (for example 1.5) rather than a
		// fixed value.
		this.pauseSpeed = base.gameObject.GetComponent<Animator>().speed;
		base.gameObject.GetComponent<Animator>().speed = 0f;
	}
	
	private void UnPauseAnimator()
	{
		base.gameObject.GetComponent<Animator>().speed = this.pauseSpeed;
	}
}
