/*
 * Drives one level icon on a wheel of level icons. setAttr gives the icon its level number and
 * starting angle, and UpdateThisLevelImage later shifts that angle. Start decides from
 * PlayerPrefs, by shape and difficulty, whether the level is unlocked and picks the sprite. Each
 * frame, Update hides the icon when its angle is outside -180..180, and grows it while the angle
 * is within 5 degrees of 90, playing a sound once on entry; it shrinks the icon again after it
 * leaves that window. A press and release on the same icon loads the level scene, but only when
 * the icon is visible, fully enlarged and unlocked.
 */
using UnityEngine;

public class SingleLevelImage : MonoBehaviour {

    
    public Shape myShape;
    /// <summary>
    /// Angle in degrees. The icon is shown only strictly inside -180..180, and 90 is the selection
    /// point.
    /// </summary>
    float myAngle=0;
    bool isDisabled = false;

    /// <summary>
    /// True once the icon has grown to full size, and it stays true until the shrink finishes.
    /// OnMouseUp loads a level only while this is set.
    /// </summary>
    bool isSizeIncreased = false;

    int LevelNo;


    public TextMesh text;

    public Sprite lockedSprite;
    public Sprite unlockedSprite;
    bool isLevelUnlocked;

    AudioSource bigSound;

    float mouseDownAngle;
    bool isSoundPlayed;
	// Use this for initialization
	void Start () {
        bigSound = GetComponent<AudioSource>();

        // Difficulty 0 reads "<Shape>WorldLevelsUnlocked"; difficulty 1 adds the prefix "n" and
        // difficulty 2 the prefix "un". The level counts as unlocked when the stored count is at
        // least LevelNo, so a count of 3 unlocks levels 1 to 3. If setAttr has not run yet,
        // LevelNo is 0 and any non-negative count unlocks the icon. Any other difficulty value
        // leaves the icon locked and keeps the sprite it already had.
        if (myShape == Shape.CIRCLE)
        {
            if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
            {
                if (PlayerPrefs.GetInt("CircleWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
            {
                if (PlayerPrefs.GetInt("nCircleWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
            {
                if (PlayerPrefs.GetInt("unCircleWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
        }
        if (myShape == Shape.SQUARE)
        {
            if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
            {
                if (PlayerPrefs.GetInt("SquareWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
            {
                if (PlayerPrefs.GetInt("nSquareWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
            {
                if (PlayerPrefs.GetInt("unSquareWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
        }

        if (myShape == Shape.TRIANGLE)
        {
            if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
            {
                if (PlayerPrefs.GetInt("TriangleWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
            {
                if (PlayerPrefs.GetInt("nTriangleWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
            {
                if (PlayerPrefs.GetInt("unTriangleWorldLevelsUnlocked") >= LevelNo)
                {
                    isLevelUnlocked = true;
                    GetComponent<SpriteRenderer>().sprite = unlockedSprite;
                }
                else
                {
                    isLevelUnlocked = false;
                    GetComponent<SpriteRenderer>().sprite = lockedSprite;
                }
            }
        }

        // Icons that start past -180 are hidden at once. Here only the low bound is checked;
        // Update handles both bounds.
        if (myAngle < -180)
        {
            disableThis();
        }

        // Locked icons never show their number, and enableThis follows the same rule when it shows
        // the icon again.
        if (!isLevelUnlocked)
        {
            text.gameObject.SetActive(false);
        }
	}
	
   
    /// <summary>
    /// Start reads LevelNo, so this must run before this component's Start. If no TextMesh was
    /// assigned, it searches the children for one named "levelText".
    /// </summary>
    public void setAttr(float ang , int levelNo)
    {
        LevelNo = levelNo;
        myAngle = ang;
        if (text != null)
        {
            text.text = "" + levelNo;
        }else{
            text = transform.findChildInHirarchyWithName("levelText").GetComponent<TextMesh>();
            text.text = "" + levelNo;
        }
    }



    /// <summary>
    /// Turning off the collider stops raycasts and mouse events from reaching a hidden icon.
    /// </summary>
    void disableThis()
    {
        isDisabled = true;
        GetComponent<Collider>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        text.gameObject.SetActive(false);
    }

    void enableThis()
    {
        isDisabled = false;
        GetComponent<Collider>().enabled = true;
        GetComponent<SpriteRenderer>().enabled = true;
        if (isLevelUnlocked)
        {
            text.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only adds the change to the angle; Update turns the new angle into visibility and scale.
    /// </summary>
    public void UpdateThisLevelImage(float changeInAngle)
    {
        myAngle += changeInAngle;
    }

    void OnMouseDown()
    {
        mouseDownAngle = myAngle;
        changeColor();
    }

    void changeColor(){
        // Each press darkens the RGB channels by 0.1 and leaves alpha alone.
        GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color - new Color(0.1f,0.1f,0.1f,0.0f);

    }

    void changeColorBack()
    {
        // Resets the tint to pure white, which overwrites any other tint the sprite had.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
    }
    /// <summary>
    /// The release is raycast again and the hit object is compared by name, so a press that is
    /// dragged off the icon does not count. Because the match uses names, icons that share a name
    /// would accept each other's taps.
    /// </summary>
    void OnMouseUp()
    {
        changeColorBack();
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit ,float.PositiveInfinity) && hit.collider.gameObject.name == gameObject.name)
        {
            print("Tapped here " );
        if (!isDisabled && isSizeIncreased && isLevelUnlocked)
        {
            AudioManager.playUITapSound();

            // Scene names are built as the difficulty prefix ("", "n", "un"), then the shape,
            // "level", the number and "scene-r". For example, square on difficulty 2 at level 7
            // gives "unsquarelevel7scene-r". Circle level 1 on difficulty 0 loads "tutorial"
            // instead.
            if (myShape == Shape.CIRCLE)
            {
                if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
                {
                    if (LevelNo == 1)
                    {
                        Application.LoadLevel("tutorial");
                    }
                    else
                    {
                        Application.LoadLevel("circlelevel" + LevelNo + "scene-r");
                    }
                }
                else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
                {
                    Application.LoadLevel("ncirclelevel" + LevelNo + "scene-r");
                }
                else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
                {
                    Application.LoadLevel("uncirclelevel" + LevelNo + "scene-r");
                }

            }
            else if (myShape == Shape.SQUARE)
            {
                if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
                {
                    Application.LoadLevel("squarelevel" + LevelNo + "scene-r");
                }
                else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
                {
                    Application.LoadLevel("nsquarelevel" + LevelNo + "scene-r");
                }
                else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
                {
                    Application.LoadLevel("unsquarelevel" + LevelNo + "scene-r");
                }
                
            }
            else if (myShape == Shape.TRIANGLE)
            {
                if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
                {
                    Application.LoadLevel("trianglelevel" + LevelNo + "scene-r");
                }
                else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
                {
                    Application.LoadLevel("ntrianglelevel" + LevelNo + "scene-r");
                }
                else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
                {
                    Application.LoadLevel("untrianglelevel" + LevelNo + "scene-r");
                }
                
            }


            
        }

        }
    }
	// Update is called once per frame
	void Update () {
        // Sets the world rotation to identity every frame, which cancels any rotation inherited
        // from parent objects.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // At exactly -180 or 180 neither branch runs, so the icon stays shown or hidden as it was.
        if (myAngle < -180 || myAngle > 180)
        {

            if (!isDisabled)
            {
                disableThis();
            }
        }
        else
        {
            if (myAngle > -180 && myAngle < 180 )
            {
                if(isDisabled)
                    enableThis();
            }
        }

        // The selection window is 85 to 95 degrees, both exclusive. The sound plays once per
        // entry, because isSoundPlayed is cleared only while the icon shrinks.
        if (!isDisabled && myAngle - 90 < 5 && myAngle - 90 > -5 && !isSizeIncreased)
        {
            // here play sound on Selected thingy
            if (!isSoundPlayed)
            {
                isSoundPlayed = true;
                bigSound.Play();
            }
            IncreaseSize();
        }
        else
        {
            // Outside the window, an enlarged icon shrinks by one step per frame. An icon that
            // left the window partway through growing, with isSizeIncreased still false but scale
            // above 1, is marked enlarged here so it shrinks from the next frame.
            if (myAngle - 90 >= 5 || myAngle - 90 <= -5)
            {

                if (isSizeIncreased)
                {
                    if (isSoundPlayed)
                    {
                        isSoundPlayed = false;
                    }
                    DecreaseSize();
                }
                else
                {
                    if (myAngle - 90 >= 5 || myAngle - 90 <= -5)
                    {
                        if (!isSizeIncreased)
                        {
                            if (transform.localScale.x > 1.0f)
                            {
                                isSizeIncreased = true;
                            }

                        }
                    }
                }
            }
        }

	}

    /// <summary>
    /// Adds 0.1 to every axis per frame until x reaches 1.4, and the flag is set on the following
    /// call. Starting from 1.0 this takes about four frames, and float rounding can allow one more
    /// step.
    /// </summary>
    void IncreaseSize(){
        if (transform.localScale.x < 1.4f)
        {
            transform.localScale += Vector3.one / 10;

        }
        else
        {
            isSizeIncreased = true;
        }
    }

    /// <summary>
    /// The flag is cleared only on a call where x is already at or below 1.0, which is one frame
    /// after the last shrink step.
    /// </summary>
    void DecreaseSize()
    {
        if (transform.localScale.x > 1.0f)
        {
            transform.localScale -= Vector3.one / 10;
        }
        else
        {
            isSizeIncreased = false;
        }
    }
}
