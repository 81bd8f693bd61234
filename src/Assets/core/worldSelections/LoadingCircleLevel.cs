/*
 * Tracks which of three worlds is selected on the world-selection screen. On request it stores
 * that world's number in PlayerPrefs under a key that depends on the difficulty, then loads that
 * world's level-selection scene. Start looks up sibling objects under the parent by name and gives
 * a fresh install its first unlock counts. The three MoveLevelCircle methods each select one
 * world: they set the matching flag, show the go button and the selected circle art, and rewrite
 * the description text. LoadLevel is then called, for example by OnGoButtonClick, and reads the
 * flags in the order green, yellow, red.
 */
using UnityEngine;

public class LoadingCircleLevel : MonoBehaviour
{
    public GameObject yellowobject;
	private GameObject redobject;
	private GameObject greenobject;
    public GameObject movingCircle;
    public GameObject goButton;
    public GameObject movingCircleUnselected;
    public GameObject movingCircleSelected;
	public Transform levelText;
	/// <summary>
	/// The three flags form a single selection. Each MoveLevelCircle method leaves exactly one of
	/// them true, and yellow (the circle world) counts as selected before any of those methods has
	/// run.
	/// </summary>
	private bool IsGreen= false;
	private bool IsRed=false;
    private bool IsYellow = true;

    /// <summary>
    /// Sets the unlocked-level count to 50 for every world under each of the three key prefixes
    /// ("", "n", "un"). Elsewhere these prefixes match CurrentDifficulty values 0, 1 and 2.
    /// </summary>
    void devPlayerPrefs()
    {
        PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("TriangleWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("nCircleWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("nSquareWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("nTriangleWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("unCircleWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("unSquareWorldLevelsUnlocked", 50);
        PlayerPrefs.SetInt("unTriangleWorldLevelsUnlocked", 50);
    }

	void Start ()
	{
        
        // GetInt returns 0 for a missing key, so this block runs on first launch. It unlocks one
        // circle level and no square or triangle levels, and only under the unprefixed keys. The
        // "n" and "un" counts stay missing and read as 0.
        if (PlayerPrefs.GetInt("FirstRun") == 0)
        {
            PlayerPrefs.SetInt("FirstRun", 1);
            PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 1);
            PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", 0);
            PlayerPrefs.SetInt("TriangleWorldLevelsUnlocked", 0);

        }
        // Every lookup starts from the parent, so this object must share a parent with GoButton,
        // Moving_Circle and the Level_ shapes, and each name must match exactly.
        goButton = transform.parent.findChildInHirarchyWithName("GoButton").gameObject;
        movingCircle = transform.parent.findChildInHirarchyWithName("Moving_Circle").gameObject;
        movingCircleUnselected = 
            transform.parent.findChildInHirarchyWithName("Moving_Circle")
                .findChildInHirarchyWithName("MovingCircleUnselected").gameObject;
        movingCircleSelected = 
            transform.parent.findChildInHirarchyWithName("Moving_Circle")
                .findChildInHirarchyWithName("MovingCircleSelected").gameObject;
        // Level_Circle is found with FindChild instead of the hierarchy search used for the
        // others, so it is looked up only as a direct child or path under the parent.
        yellowobject = transform.parent.FindChild("Level_Circle").gameObject;
        redobject = transform.parent.findChildInHirarchyWithName("Level_Triangle").gameObject;
        greenobject = transform.parent.findChildInHirarchyWithName("Level_Square").gameObject;
        // The MoveLevelCircle methods rewrite the TextMesh on this transform.
        levelText = transform.parent.findChildInHirarchyWithName("Moving_Circle").findChildInHirarchyWithName("LevelText");
      
    }

    /// <summary>
    /// Green is tested first, then yellow, then red, and the first flag that is set picks the
    /// world: square is 2, circle is 1, triangle is 3. CurrentDifficulty 0, 1 or 2 writes that
    /// number to CurrentWorld, nCurrentWorld or unCurrentWorld. Any other difficulty value stores
    /// nothing and loads no scene. Example: IsRed with difficulty 1 sets nCurrentWorld to 3 and
    /// loads TriangleWorldLevelSelection.
    /// </summary>
    public void LoadLevel()
    {
        if (IsGreen == true)
        {
            if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
            {
                PlayerPrefs.SetInt("CurrentWorld", 2);
                Application.LoadLevel("SquareWorldLevelSelection");
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
            {
                PlayerPrefs.SetInt("nCurrentWorld", 2);
                Application.LoadLevel("SquareWorldLevelSelection");
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
            {
                PlayerPrefs.SetInt("unCurrentWorld", 2);
                Application.LoadLevel("SquareWorldLevelSelection");
            }
        }
        else if (IsYellow == true)
        {
            if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
            {
                PlayerPrefs.SetInt("CurrentWorld", 1);
                Application.LoadLevel("CircleWorldLevelSelection");
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
            {
                PlayerPrefs.SetInt("nCurrentWorld", 1);
                Application.LoadLevel("CircleWorldLevelSelection");
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
            {
                PlayerPrefs.SetInt("unCurrentWorld", 1);
                Application.LoadLevel("CircleWorldLevelSelection");
            }
        }
        else if (IsRed == true)
        {
            if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
            {
                PlayerPrefs.SetInt("CurrentWorld", 3);
                Application.LoadLevel("TriangleWorldLevelSelection");
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
            {
                PlayerPrefs.SetInt("nCurrentWorld", 3);
                Application.LoadLevel("TriangleWorldLevelSelection");
            }
            else if (PlayerPrefs.GetInt("CurrentDifficulty") == 2)
            {
                PlayerPrefs.SetInt("unCurrentWorld", 3);
                Application.LoadLevel("TriangleWorldLevelSelection");
            }
        }
    }



    //CHangin Level Texts on Moving CIrcles
    public void MoveLevelCircleYellow()
    {
        // Clearing the other two flags is required because LoadLevel tests IsGreen before
        // IsYellow. A stale IsGreen would send a circle selection to the square world.
        IsYellow = true;
        IsGreen = false;
        IsRed = false;
        // All three selection methods perform these same UI steps and differ only in which flag
        // they set and the text they write.
        goButton.SetActive(true);
        movingCircleSelected.SetActive(true);
        movingCircleUnselected.SetActive(false);
        // Each "\n" starts a new line in the TextMesh.
        levelText.GetComponent<TextMesh>().text = "Circle World \nRound Shapes\nEasy Levels\nGo With The Groov";
    }
    
    /// <summary>
    /// Selects the triangle world, which LoadLevel stores as world 3.
    /// </summary>
    public void MoveLevelCircleRed()
    {
        IsYellow = false;
        IsGreen = false;
        IsRed = true;
        goButton.SetActive(true);
        movingCircleSelected.SetActive(true);
        movingCircleUnselected.SetActive(false);
        levelText.GetComponent<TextMesh>().text = "Triangle World\nTriangle Shapes\nHard Levels\nYou Will Be Persued";
    }
    /// <summary>
    /// Selects the square world, which LoadLevel stores as world 2.
    /// </summary>
    public void MoveLevelCircleGreen()
    {
        IsYellow = false;
        IsGreen = true;
        IsRed = false;
        goButton.SetActive(true);
        movingCircleSelected.SetActive(true);
        movingCircleUnselected.SetActive(false);
        levelText.GetComponent<TextMesh>().text = "Square World\nSquare Shapes\nMedium Levels\nWatchuut For Spikes";
    }
    
}
