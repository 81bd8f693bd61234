using UnityEngine;

public class playnextlevelscript : MonoBehaviour {

    public void startnextlevel()
    {
        PlayerPrefs.SetInt("levelsunlocked", Application.loadedLevel + 1);
        Application.LoadLevel(Application.loadedLevel+1);
    }
}
