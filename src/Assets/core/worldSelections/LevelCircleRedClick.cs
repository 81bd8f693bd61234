/*
 * Gates a world-selection circle on saved progress: the required UnlockedWorld value rises with
 * CurrentDifficulty (3, 5 and 7 for difficulties 0, 1 and 2). Start shows the first child while
 * progress is below the threshold, and a click is ignored until it is reached. Once unlocked,
 * clicks go through MovingCircle and LoadingCircleLevel on other objects: the first click on a
 * circle moves the marker there, and clicking the circle the marker already targets loads the
 * level.
 */
using UnityEngine;

public class LevelCircleRedClick : MonoBehaviour {

    public GameObject worldScript;
    public GameObject movingCircle;
    public GameObject selectedCircle;
    public Color toChange;


	// Use this for initialization
	void Start () {

        // PlayerPrefs.GetInt yields 0 for a missing key, so with no saved data the difficulty
        // counts as 0 and UnlockedWorld as 0, which keeps the child shown. Difficulties outside 0
        // to 2 leave the child as set in the scene.
        if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
        {
            if (PlayerPrefs.GetInt("UnlockedWorld") < 3)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            else {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
        {
            // Example: on difficulty 1, UnlockedWorld 4 shows the child and blocks clicks, while 5
            // hides it and lets the circle respond.
            if (PlayerPrefs.GetInt("UnlockedWorld") < 5)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
        {
            if (PlayerPrefs.GetInt("UnlockedWorld") < 7)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
	}
	
    void OnMouseDown() {

        if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
        {
            if (PlayerPrefs.GetInt("UnlockedWorld") >= 3)
            {
                // Checked before moveToPosition, so it compares against the target from an earlier
                // click.
                if (movingCircle.GetComponent<MovingCircle>().placeToMove == transform)
                {
                    worldScript.GetComponent<LoadingCircleLevel>().LoadLevel();
                }
                else
                {
                    GetComponent<AudioSource>().Play();
                }
                worldScript.GetComponent<LoadingCircleLevel>().MoveLevelCircleRed();
                movingCircle.GetComponent<MovingCircle>().moveToPosition(transform);
                selectedCircle.GetComponent<SpriteRenderer>().color = toChange;
            }
        }
        else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1 && PlayerPrefs.GetInt("UnlockedWorld") >= 5)
        {
            if (movingCircle.GetComponent<MovingCircle>().placeToMove == transform)
            {
                worldScript.GetComponent<LoadingCircleLevel>().LoadLevel();
            }
            else
            {
                GetComponent<AudioSource>().Play();
            }
            worldScript.GetComponent<LoadingCircleLevel>().MoveLevelCircleRed();
            movingCircle.GetComponent<MovingCircle>().moveToPosition(transform);
            selectedCircle.GetComponent<SpriteRenderer>().color = toChange;
        }

        if (PlayerPrefs.GetInt("CurrentDifficulty") == 2 && PlayerPrefs.GetInt("UnlockedWorld") >= 7)
        {
            if (movingCircle.GetComponent<MovingCircle>().placeToMove == transform)
            {
                worldScript.GetComponent<LoadingCircleLevel>().LoadLevel();
            }
            else
            {
                GetComponent<AudioSource>().Play();
            }
            worldScript.GetComponent<LoadingCircleLevel>().MoveLevelCircleRed();
            movingCircle.GetComponent<MovingCircle>().moveToPosition(transform);
            selectedCircle.GetComponent<SpriteRenderer>().color = toChange;
        }
    }
}
