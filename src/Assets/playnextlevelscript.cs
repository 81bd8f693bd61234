/*
 * Raises the stored levelsunlocked count to the next build index if lower, then loads that scene.
 */
using UnityEngine;

public class playnextlevelscript : MonoBehaviour {

    public void startnextlevel()
    {
        if (PlayerPrefs.GetInt("levelsunlocked") < Application.loadedLevel + 1)
            PlayerPrefs.SetInt("levelsunlocked", Application.loadedLevel + 1);
        Application.LoadLevel(Application.loadedLevel+1);
    }
}
