/*
 * Places copies of spikesPrefab as children in a ring around this object when the scene starts,
 * with a count taken from the object's x scale, and tracks pause state from the static
 * PlayerControllerM events.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpawnAndReleaseSpikes_CircleVersion : MonoBehaviour
{
	public SpikeType myType;
	
	[Range(0f, 2f)]
	public float NoOfObstaclesPerUnit = 1f;
	
	public float constantVal = 1f;
	
	public GameObject spikesPrefab;
	
	private ArrayList allTheSpikes;
	
	public bool isPause;
	
	private void Start()
	{
		float circumference = 2f * Mathf.PI * base.transform.localScale.x;
		// Count is the circumference at radius localScale.x times the density, truncated: scale 2
		// with density 1 gives 12.57, so 12 spikes 30 degrees apart.
		int spikeCount = (int)(circumference * this.NoOfObstaclesPerUnit);
		this.allTheSpikes = new ArrayList();
		int angle = 0;
		while (angle < 360 && spikeCount > 0)
		{
			// A spike skipped while paused still uses up its angle.
			if (!this.isPause)
			{
				float x = Mathf.Cos(angle * Mathf.Deg2Rad);
				float y = Mathf.Sin(angle * Mathf.Deg2Rad);
				GameObject spike = Instantiate<GameObject>(this.spikesPrefab);
				spike.transform.parent = base.transform;
				spike.transform.localPosition = new Vector3(x * this.constantVal, y * this.constantVal, 0f);
				spike.transform.localScale = Vector3.one;
				// Rotating by the angle points each spike's x axis along its direction out from
				// the centre.
				spike.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
				this.allTheSpikes.Add(spike);
			}
			// Integer division rounds the step down, so the ring can hold more than spikeCount: 7
			// gives a step of 51 and spikes from 0 to 357, eight in all; counts above 360 fall
			// back to a step of 1 degree.
			angle += Mathf.Max(1, 360 / spikeCount);
		}
	}
	
	public void OnEnable()
	{
		PlayerControllerM.OnPaused += this.PauseSpikes;
		PlayerControllerM.OnUnPaused += this.UnPauseSpikes;
	}
	
	public void OnDisable()
	{
		PlayerControllerM.OnPaused -= this.PauseSpikes;
		PlayerControllerM.OnUnPaused -= this.UnPauseSpikes;
	}
	
	private void PauseSpikes()
	{
		this.isPause = true;
	}
	
	private void UnPauseSpikes()
	{
		this.isPause = false;
	}
	
	private void PlayButtonClicked()
	{
	}
	
	public enum SpikeType
	{
		NORMAL,
		RAYCASTER
	}
}
