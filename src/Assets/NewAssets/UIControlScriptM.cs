using UnityEngine;

public class UIControlScriptM : MonoBehaviour {

    /// <summary>
    /// Private and not marked SerializeField, so the Inspector cannot assign it.
    /// </summary>
    PlayerControllerM player;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
