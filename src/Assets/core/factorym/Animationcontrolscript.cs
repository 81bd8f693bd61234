/*
 * Pauses and resumes the Animators on the Transforms in Animationprefabs by setting their playback
 * speed.
 */
using UnityEngine;

public class Animationcontrolscript : MonoBehaviour {

    public Transform[] Animationprefabs;
	// Use this for initialization
	void Start () {
	}

    public void stopanimations()
    {
        foreach(Transform obj in Animationprefabs){
            Animator anim = obj.GetComponent<Animator>();
            // Zero holds the current frame, so playanimations can resume from there at speed one.
            anim.speed = 0.0f;
        }
    }

    public void playanimations()
    {
        foreach (Transform obj in Animationprefabs)
        {
            Animator anim = obj.GetComponent<Animator>();
            anim.speed = 1.0f; 
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
