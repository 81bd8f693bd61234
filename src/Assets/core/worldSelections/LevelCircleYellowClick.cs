/*
 * Handles clicks on a world circle with no unlock check: clicking the circle MovingCircle already
 * targets loads the level, otherwise a sound plays; each click then moves the marker and recolors
 * selectedCircle.
 */
using UnityEngine;

public class LevelCircleYellowClick : MonoBehaviour {

    public GameObject worldScript;
    public GameObject movingCircle;
    public GameObject selectedCircle;
    public Color toChange;

    void OnMouseDown()
    {
        if (movingCircle.GetComponent<MovingCircle>().placeToMove == transform)
        {
            worldScript.GetComponent<LoadingCircleLevel>().LoadLevel();
        }
        else {
            GetComponent<AudioSource>().Play();
        }
        worldScript.GetComponent<LoadingCircleLevel>().MoveLevelCircleYellow();
        movingCircle.GetComponent<MovingCircle>().moveToPosition(transform);
        selectedCircle.GetComponent<SpriteRenderer>().color = toChange;
    }
}
