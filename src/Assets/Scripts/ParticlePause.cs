/*
 * Pauses this object's ParticleSystem on PlayerControllerM's static pause event and resumes it on
 * unpause, subscribing only while enabled.
 */
using UnityEngine;

public class ParticlePause : MonoBehaviour
{
	public void OnEnable()
	{
		PlayerControllerM.OnPaused += this.PauseParticles;
		PlayerControllerM.OnUnPaused += this.UnPauseParticles;
	}
	
	public void OnDisable()
	{
		// Unsubscribing stops the static events from calling into a disabled or destroyed
		// component.
		PlayerControllerM.OnPaused -= this.PauseParticles;
		PlayerControllerM.OnUnPaused -= this.UnPauseParticles;
	}
	
	private void PauseParticles()
	{
		base.gameObject.GetComponent<ParticleSystem>().Pause();
	}
	
	private void UnPauseParticles()
	{
		base.gameObject.GetComponent<ParticleSystem>().Play();
	}
}
