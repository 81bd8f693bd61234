using UnityEngine;

public class PlaySound : MonoBehaviour
{
	AudioSource[] sources;
		
    // Use this for initialization
    void Start()
    {
		 sources=GetComponents<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

	public void playSound(int i)
	{
		if (Camera.main.orthographicSize > 11) {
				sources [i].volume = 0.1f;
		} else {
				sources [i].volume = 1f;
		}
		sources[i].Play();
	}	
}
