/*
 * Gates one world-select circle on saved progress, with a threshold of 2, 4 or 6 for difficulty 0,
 * 1 or 2, compared against the saved UnlockedWorld value. At start the first child is shown only
 * while progress is below that threshold, and clicks are ignored in that case. An accepted click
 * sends the shared moving circle to this transform and tints the selected circle. If the moving
 * circle already targets this circle, the click also loads the level, so choosing it takes two
 * clicks.
 */
using UnityEngine;

public class LevelCircleGreenClick : MonoBehaviour {

	public GameObject worldScript;
	public GameObject movingCircle;
	public GameObject selectedCircle;

	public Color toChange;
	// Use this for initialization
	void Start () {
		Debug.Log(PlayerPrefs.GetInt("CurrentWorld"));
		// Example: difficulty 1 with UnlockedWorld 3 gives 3 < 4, so the first child stays active.
		// A difficulty outside 0 to 2 leaves the child unchanged.
		if (PlayerPrefs.GetInt("CurrentDifficulty") == 0) {
			if (PlayerPrefs.GetInt("UnlockedWorld")<2) {
				transform.GetChild(0).gameObject.SetActive(true);
			} else {
				transform.GetChild(0).gameObject.SetActive(false);
			}
		} else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1) {
			if (PlayerPrefs.GetInt("UnlockedWorld")<4) {
				transform.GetChild(0).gameObject.SetActive(true);
			} else {
				transform.GetChild(0).gameObject.SetActive(false);
			}
		} else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2) {
			if (PlayerPrefs.GetInt("UnlockedWorld")<6) {
				transform.GetChild(0).gameObject.SetActive(true);
			} else {
				transform.GetChild(0).gameObject.SetActive(false);
			}
		}
	}
	
	void OnMouseDown(){
		if (PlayerPrefs.GetInt ("CurrentDifficulty") == 0 && PlayerPrefs.GetInt ("UnlockedWorld") >= 2) {
			// This check runs before moveToPosition below, so it reflects the previous click: the
			// first click here plays the sound and the second one loads.
			if (movingCircle.GetComponent<MovingCircle>().placeToMove == transform) {
				worldScript.GetComponent<LoadingCircleLevel> ().LoadLevel ();
			} else {
				GetComponent<AudioSource>().Play();
			}
			worldScript.GetComponent<LoadingCircleLevel>().MoveLevelCircleGreen();
			movingCircle.GetComponent<MovingCircle>().moveToPosition(transform);
			selectedCircle.GetComponent<SpriteRenderer>().color = toChange;
		} else if (PlayerPrefs.GetInt ("CurrentDifficulty") == 1 && PlayerPrefs.GetInt ("UnlockedWorld") >= 4) {
			if (movingCircle.GetComponent<MovingCircle>().placeToMove == transform) {
				worldScript.GetComponent<LoadingCircleLevel> ().LoadLevel ();
			} else {
				GetComponent<AudioSource>().Play();
			}
			worldScript.GetComponent<LoadingCircleLevel>().MoveLevelCircleGreen();
			movingCircle.GetComponent<MovingCircle>().moveToPosition(transform);
			selectedCircle.GetComponent<SpriteRenderer>().color = toChange;
		} else if (PlayerPrefs.GetInt ("CurrentDifficulty") == 2 && PlayerPrefs.GetInt ("UnlockedWorld") >= 6) {
			if (movingCircle.GetComponent<MovingCircle>().placeToMove == transform) {
				worldScript.GetComponent<LoadingCircleLevel> ().LoadLevel ();
			} else {
				GetComponent<AudioSource>().Play();
			}
			worldScript.GetComponent<LoadingCircleLevel>().MoveLevelCircleGreen();
			movingCircle.GetComponent<MovingCircle>().moveToPosition(transform);
			selectedCircle.GetComponent<SpriteRenderer>().color = toChange;
		}
	}
}
