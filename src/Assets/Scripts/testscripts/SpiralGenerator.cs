using UnityEngine;
using System.Collections;

public class SpiralGenerator : MonoBehaviour
{
	public int numberOfTrianglesInASpiral;
	public float speedIncrement = .1f;
	public float startinSpeed;						//Starting speed of Spike
	public float nextWaveDelay =1;					//Delay after the Spikes Finish Coming Out
	Animator Spiral;
	GameObject spikes;



public bool isPause=false;						//For Pausing Enemy


	// Use this for initialization
	void Start ()
	{
		Spiral = GetComponent<Animator> ();
		spikes =Resources.Load ("Prefabs/reworked/TriangleWorld/spirals/spiralSpike") as GameObject; // Load Resources
		StartCoroutine (keepSpawningTriangles ());
	}

	IEnumerator keepSpawningTriangles()
	{
		// Eight spikes are 45° apart. With zero spikes the loop below spawns nothing.
		float angleStep = 360f / numberOfTrianglesInASpiral;		//Angle between Spikes 
		while (true)
		{
			// While paused no wave spawns, but the delay still passes.
			if (!isPause) { //If Game is not Paused Then....
				for(int i=0;i< numberOfTrianglesInASpiral; i++ )
				{
					// Parameters are set before the spike's Start runs, so its first velocity uses
					// them.
					GameObject go = Instantiate( spikes, transform.position, Quaternion.identity) as GameObject;
										// ang Angle      float startinSpeed  float Increment
					go.GetComponent<SpikesInSpiral> ().setStartinParameters (angleStep * i, startinSpeed, speedIncrement);
				}
				// The Animator is turned back on every wave. In this class only DisableAnimator
				// turns it off.
				Spiral.enabled = true;
			}
			yield return new WaitForSeconds (nextWaveDelay);
		}
	}

	public void DisableAnimator()
	{
		Spiral.enabled = false;
	}

void OnEnable()
{
    PlayerControllerM.OnPaused += PauseSpiralGeneratorEnemy;
    PlayerControllerM.OnUnPaused += UnPauseSpiralGeneratorEnemy;
}
void OnDisable()
{
    PlayerControllerM.OnPaused -= PauseSpiralGeneratorEnemy;
    PlayerControllerM.OnUnPaused -= UnPauseSpiralGeneratorEnemy;
}
public void PauseSpiralGeneratorEnemy()
{
    isPause = true;
}
public void UnPauseSpiralGeneratorEnemy()
{
    isPause = false;
}
}
