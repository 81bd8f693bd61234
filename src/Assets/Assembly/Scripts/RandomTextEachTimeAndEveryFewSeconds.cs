/*
 * Cycles the UI Text on this object through random entries of allTheTextsToDisplay: each one fades
 * in, stays for 7 to 29 seconds, and fades out during its last two seconds before the next one is
 * picked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RandomTextEachTimeAndEveryFewSeconds : MonoBehaviour {

	public string[] allTheTextsToDisplay;
	private Text myMesh;
	private IEnumerator fadingIn, fadingOut;
	
	// Use this for initialization
	void Start () {
		GetComponent<Text>().color -= new Color(0,0,0,1);
		myMesh = GetComponent<Text>();
		changeTheText();
	}

	void changeTheText()
	{
		StartCoroutine(fadingIn = fadeTextIn());
		myMesh.text = allTheTextsToDisplay[UnityEngine.Random.Range(0, allTheTextsToDisplay.Length)];
		// This is the integer overload, so the wait is a whole number from 7 to 29 seconds.
		float randval = UnityEngine.Random.Range(7,30);
		
		Invoke("changeTheText", randval);
		Invoke("startFadingOut", randval-2.0f);
		
	}

	void startFadingOut(){
		StartCoroutine(fadingOut = fadeTextOut());
	}

	IEnumerator fadeTextIn()
	{
		if (fadingOut != null) StopCoroutine(fadingOut);
		while(GetComponent<Text>().color.a < 1.0f){
			GetComponent<Text>().color += new Color(0,0,0,0.01f);
			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator fadeTextOut()
	{
		// Stops the fade-in so the two coroutines do not fight over the alpha.
		StopCoroutine(fadingIn); 
		while(GetComponent<Text>().color.a > 0.0f){
			GetComponent<Text>().color -= new Color(0,0,0,0.01f);
			yield return new WaitForFixedUpdate();
		}

	}

	void Update () {
	
	}
}
