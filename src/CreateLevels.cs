/*
 * Lays out 50 level buttons on a circle and lets the player spin it by dragging horizontally, with
 * flick momentum, snapping to the nearest button and clamping at the first and last. angle
 * accumulates total rotation in degrees while transform.rotation wraps. Every change is applied to
 * both, and the same delta is passed to each SingleLevelImage through UpdateAllLevels. After
 * release, decreaseChangeValLerping, moveToAbsoluteAngle, moveToAbsAngle2 and
 * checkForUpperAndLowerLimits run as a chain, each starting the next, with the first skipped on a
 * slow release; a new press stops them all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateLevels : MonoBehaviour {
	private GameObject singleLevelPrefab;
    private SingleLevelImage[] allLevels;
    public Shape myShape;

    
    bool pressed=false;
    Vector3 pressPos;
    float changeVal;

    /// <summary>
    /// Starts at 90 and equals 90 + 20k when button k sits at the top; the range 90 to 1070 spans
    /// buttons 0 to 49.
    /// </summary>
    private float angle = 90;
    private int incrementVal = 20;
    private float radius = 13;
    private float minAngleVal = 90;
    private float maxAngleVal = 1070;

    private bool accCourtoutineStarted = false;
    private bool moveToAbsAngleCoroutineStarted = false;
    bool isLowerVal = true;
    bool isValueSet = false;
    // Use this for initialization
    void Start () {
		
		if(myShape == Shape.CIRCLE){
			singleLevelPrefab= Resources.Load("Prefabs/reworked/UI/circleLevelPrefab") as GameObject;	
		}else if(myShape == Shape.SQUARE){
			singleLevelPrefab= Resources.Load("Prefabs/reworked/UI/squareLevelPrefab") as GameObject;	
		}else if(myShape == Shape.TRIANGLE){
			singleLevelPrefab= Resources.Load("Prefabs/reworked/UI/triangleLevelPrefab") as GameObject;	
		}

        allLevels = new SingleLevelImage[50];

        float tempValueToShow = 0f;

        for (int i = 0; i < allLevels.Length; i++)
        {
            GameObject tempInstantiated = (GameObject)Instantiate(singleLevelPrefab, Vector3.zero, Quaternion.identity);
            tempInstantiated.name = "" + i;
            // Button i gets the start angle 90 - 20i and level number i + 1, and is placed at that
            // angle on radius 13. Button 0 sits at (0, 13) and later ones go clockwise; at 20
            // degrees apart, positions repeat every 18 buttons.
            tempInstantiated.GetComponent<SingleLevelImage>().setAttr(angle - (i*incrementVal), (i+1));
            allLevels[i] = tempInstantiated.GetComponent<SingleLevelImage>();

            tempInstantiated.transform.parent = transform;
			tempValueToShow = 90-i*incrementVal;
			tempInstantiated.transform.localPosition = new Vector3(radius*Mathf.Cos(tempValueToShow*Mathf.Deg2Rad),radius*Mathf.Sin(tempValueToShow*Mathf.Deg2Rad),0);
        }
	}

    void UpdateAllLevels(float changedAng)
    {
        foreach (SingleLevelImage eachLevel in allLevels)
        {
            eachLevel.UpdateThisLevelImage(changedAng);
        }
    }
	// Update is called once per frame
	void Update () {

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel (0);
        }

        if (Input.GetMouseButtonDown(0))
        {
            pressed = true;
            pressPos = Input.mousePosition;
            // Stops momentum and snapping and resets the flags they use, so a new drag starts from
            // the current angle.
            stopAllCoroutines();
        }
        // The range is checked before the change is added, so one drag frame can carry angle past
        // a limit; further dragging is then ignored.
        if (pressed && angle >= minAngleVal && angle <= maxAngleVal)
        {
            // Moving the mouse 40 pixels left in one frame turns the circle 10 degrees
            // counter-clockwise; pressPos is reset so that each frame uses only that frame's
            // movement.
            changeVal = (pressPos.x - Input.mousePosition.x) / 4f;
            if (pressPos.x != Input.mousePosition.x)
            {
                angle += changeVal; 
                UpdateAllLevels(changeVal);
                pressPos = Input.mousePosition;
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, (transform.rotation.eulerAngles.z + (changeVal))));
            }
        }

        
        if (Input.GetMouseButtonUp(0))
        {
            // changeVal holds the last frame's movement, so only a release while moving more than
            // 4 pixels a frame counts as a flick and gets momentum below; otherwise the circle
            // snaps right away.
            if (Mathf.Abs(changeVal) > 1)
            {

            }
            else
            {
                StartCoroutine(moveToAbsoluteAngle());
            }
            pressed = false;

        }
        if (pressed==false && Mathf.Abs(changeVal) > 1 && accCourtoutineStarted==false)
        {
            accCourtoutineStarted = true;
            StartCoroutine(decreaseChangeValLerping());
        }
	}

    void stopAllCoroutines()
    {
        StopAllCoroutines();
        accCourtoutineStarted = false;
        isValueSet = false;
    }
    IEnumerator moveToAbsoluteAngle()
    {
        moveToAbsAngleCoroutineStarted = true;
        // Steps once per frame up (lowerVal) and down (upperVal) from the integer angle until one
        // reaches a multiple of 20, the midpoints between buttons. For 133.7, lowerVal reaches 140
        // after 7 steps, before upperVal reaches 120, so isLowerVal is set and the angle moves
        // down toward 130.
        int lowerVal = (int)angle, upperVal = (int)angle;
        while (isValueSet == false)
        {
            lowerVal++;
            upperVal--;
            if (lowerVal % 20 == 0)
            {
                isLowerVal = true;
                isValueSet = true;
            }
            else if (upperVal % 20 == 0)
            {
                isLowerVal = false;
                isValueSet = true;
            }
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(moveToAbsAngle2());
    }
   
    IEnumerator moveToAbsAngle2()
    {
        float incrementalVal = 0.5f;
        // Stops once the integer part of angle is 10 more than a multiple of 20, a button
        // position; going down from 133.7 it stops at 130.7, so the snap lands within a degree.
        while(Mathf.Abs((int)angle+10)%20 != 0)
        {
            if (isLowerVal == true)
            {
                incrementalVal = -0.5f;
            }
            angle +=incrementalVal;
            UpdateAllLevels(incrementalVal);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, (transform.rotation.eulerAngles.z + incrementalVal)));

            yield return new WaitForEndOfFrame();
        }
        moveToAbsAngleCoroutineStarted = false;
        isValueSet = false;
        StartCoroutine(checkForUpperAndLowerLimits());
    }
    IEnumerator checkForUpperAndLowerLimits()
    {
        float incrementalVal = 0.5f;
        // Pushes back 1.5 degrees per physics step until angle is back within 90 to 1070.
        while(angle > maxAngleVal)
        {
            print("Increasing Max Val");
            incrementalVal = -0.5f;
            angle += incrementalVal*3.0f;
            UpdateAllLevels(incrementalVal*3.0f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, (transform.rotation.eulerAngles.z + incrementalVal*3.0f)));
            yield return new WaitForFixedUpdate();
        }
        while (angle < minAngleVal)
        {            
            incrementalVal = 0.5f;
            angle += incrementalVal * 3.0f;
            UpdateAllLevels(incrementalVal * 3.0f);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, (transform.rotation.eulerAngles.z + incrementalVal * 3.0f)));

            yield return new WaitForFixedUpdate();
        }
    }
    IEnumerator decreaseChangeValLerping()
    {
        // Each frame adds changeVal and moves it 1 toward zero, so 3.5 adds 3.5, 2.5 and 1.5, 7.5
        // degrees in all. It ends early if angle leaves the range, and the snap that follows runs
        // the limit check.
        while (Mathf.Abs(changeVal) > 1 && (angle > minAngleVal && angle < maxAngleVal))
        {
            if (pressed == false)
            {
                angle += changeVal;
                UpdateAllLevels(changeVal);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, (transform.rotation.eulerAngles.z + (changeVal))));

                if (changeVal > 1)
                {
                    changeVal -= 1;
                }
                else if (changeVal < -1)
                {
                    changeVal += 1;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        changeVal = 0;
        accCourtoutineStarted = false;
        StartCoroutine(moveToAbsoluteAngle());
    }
}
