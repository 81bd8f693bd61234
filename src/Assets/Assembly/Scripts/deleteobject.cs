/*
 * Opens a gate. finaldooropen activates the first child of the object tagged gfparent and plays a
 * cached gate sound. It then shrinks this object's longer scale axis toward zero on each fixed
 * step and destroys the object. The clip is loaded in Start, so finaldooropen must run after
 * Start.
 */
using UnityEngine;
using System.Collections;

public class deleteobject : MonoBehaviour {
	public GameObject GirlFriendArrow;
	public int levelno;
	private AudioClip gateOpenAudio;

	public void Start(){
		Invoke("SetDelayedValue", 0.1f);
		gateOpenAudio = Resources.Load("Cached Audio/exit gate open choice 2") as AudioClip;
	}


	void SetDelayedValue(){

	}
	public void finaldooropen(){
		GameObject.FindGameObjectWithTag ("gfparent").transform.GetChild(0).gameObject.SetActive(true);
		AudioManager.playThisAudio (	gateOpenAudio,0.5f, 1.0f);
		StartCoroutine (scaledown ());
	}

	public void deletetheobject(){
		Destroy (gameObject);
	}
	IEnumerator scaledown(){
		float smooth = 0.25f;
		
		Vector3 temp = transform.localScale;
		// The lerp factor grows by 0.25 each step, so shrinking speeds up. On the x axis the loop
		// stops once the scale drops below 0.5.
		if(temp.x > temp.y){
			while (temp.x > 0.0f) {
				temp.x = Mathf.Lerp (temp.x, 0.0f, smooth * Time.deltaTime);
				transform.localScale = temp;
				smooth += 0.25f;
				if (temp.x < 0.5f) {
				 break;
				}
				yield return new WaitForFixedUpdate ();
			}
		}else{
			while (temp.y > 0.0f) {
				temp.y = Mathf.Lerp (temp.y, 0.0f, smooth * Time.deltaTime);
				transform.localScale = temp;
				smooth += 0.25f;
				yield return new WaitForFixedUpdate ();
			}
		}
		deletetheobject ();
		
		
		
	}
}
