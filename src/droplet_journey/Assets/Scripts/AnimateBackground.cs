/*
 * Spawns background particles around the edges of the play area in an endless coroutine started
 * from Start. Each tick picks one of four walls and places a prefab instance two units inside that
 * wall, at a random point along it. It gives the instance a random uniform scale and sets its
 * particle script to the side it came from. Static pause events from PlayerControllerM toggle
 * isPause, which stops spawning without ending the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimateBackground : MonoBehaviour {

	public Transform leftWall;
	public Transform rightWall;
	public Transform topWall;
	public Transform bottomWall;

	public GameObject particlesPrefab;

	Vector3 spawnPlace;
	float scale;

	public bool isPause;

	/// <summary>
	/// Sets the scale range (2–3 versus 0.4–0.6) and which particle component the prefab must
	/// carry.
	/// </summary>
	public bool isDifficulyLevel;

	// Use this for initialization
	void Start () {
		StartCoroutine (spawnParticles ());
	}

	IEnumerator spawnParticles(){

		while (true) {
			
			// While paused, this waits one fixed step and then reaches the random delay below, so
			// the loop keeps polling without spawning.
			if (isPause) {
				yield return new WaitForFixedUpdate ();
			}


			if (!isPause) {

				// The integer Range excludes 5, giving 0–4, and a roll of 4 matches no branch, so
				// about one tick in five spawns nothing.
				int x = Random.Range (0, 5);

				if (isDifficulyLevel) {
					scale = Random.Range (2.0f, 3.0f);
				} else {
					scale = Random.Range (0.4f, 0.6f);
				}
				if (x == 0) {
					//bottom
					spawnPlace = new Vector3 (Random.Range (leftWall.position.x, rightWall.position.x), bottomWall.position.y + 2, bottomWall.transform.position.z);
					// particlesPrefab must carry the component that matches isDifficulyLevel, or
					// GetComponent returns null and the next line throws.
					GameObject go = (GameObject)Instantiate (particlesPrefab, spawnPlace, Quaternion.identity);
					if (isDifficulyLevel) {
						go.GetComponent<BGParticleDifficultyLevel> ().mySide = BGParticleDifficultyLevel.side.BOTTOM;
					} else {
						go.GetComponent<BlackParticlesScript> ().mySide = BlackParticlesScript.side.BOTTOM;
					}
					go.transform.localScale = new Vector3 (scale, scale, scale);
				} else if (x == 1) {
					//left
					spawnPlace = new Vector3 (leftWall.position.x + 2, Random.Range (bottomWall.position.y, topWall.position.y), bottomWall.transform.position.z);
					GameObject go = (GameObject)Instantiate (particlesPrefab, spawnPlace, Quaternion.identity);
					if (isDifficulyLevel) {
						go.GetComponent<BGParticleDifficultyLevel> ().mySide = BGParticleDifficultyLevel.side.LEFT;
					} else {
						go.GetComponent<BlackParticlesScript> ().mySide = BlackParticlesScript.side.LEFT;
					}
					go.transform.localScale = new Vector3 (scale, scale, scale);

				} else if (x == 2) {
					//top
					spawnPlace = new Vector3 (Random.Range (leftWall.position.x, rightWall.position.x), topWall.position.y - 2, bottomWall.transform.position.z);
					GameObject go = (GameObject)Instantiate (particlesPrefab, spawnPlace, Quaternion.identity);
					if (isDifficulyLevel) {
						go.GetComponent<BGParticleDifficultyLevel> ().mySide = BGParticleDifficultyLevel.side.TOP;
					} else {
						go.GetComponent<BlackParticlesScript> ().mySide = BlackParticlesScript.side.TOP;
					}
					go.transform.localScale = new Vector3 (scale, scale, scale);


				} else if (x == 3) {
					//right
					spawnPlace = new Vector3 (rightWall.position.x - 2, Random.Range (bottomWall.position.y, topWall.position.y), bottomWall.transform.position.z);
					GameObject go = (GameObject)Instantiate (particlesPrefab, spawnPlace, Quaternion.identity);
					if (isDifficulyLevel) {
						go.GetComponent<BGParticleDifficultyLevel> ().mySide = BGParticleDifficultyLevel.side.RIGHT;
					} else {
						go.GetComponent<BlackParticlesScript> ().mySide = BlackParticlesScript.side.RIGHT;
					}
					go.transform.localScale = new Vector3 (scale, scale, scale);

				}
			}
			// Delays average 0.2 s and four ticks in five spawn, so unpaused spawning runs at
			// about four particles per second.
			yield return new WaitForSeconds (Random.Range (0.0f, 0.4f));
		}

	}

	public void OnEnable(){
		// OnDisable removes these handlers, so the static events stop calling this component once
		// it is disabled or destroyed.
		PlayerControllerM.OnPaused += PauseBlackParticle;
		PlayerControllerM.OnUnPaused += UnPauseBlackParticle;
	}


	public void OnDisable(){
		PlayerControllerM.OnPaused -= PauseBlackParticle;
		PlayerControllerM.OnUnPaused -= UnPauseBlackParticle;
	}


	private void PauseBlackParticle(){
		isPause = true;
	}

	private void UnPauseBlackParticle(){
		isPause = false;
	}
		
}
