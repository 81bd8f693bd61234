using UnityEngine;

public class SceneControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SceneManager.instance.logScreen (Application.loadedLevelName);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void LoadScene(string scenename)
    {
        Application.LoadLevel(scenename);
    }
}
