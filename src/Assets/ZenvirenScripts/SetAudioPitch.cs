using UnityEngine;

public class SetAudioPitch : MonoBehaviour
{

    private float pitch = 1.0f;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<SetSampleRate>().sampleRate > 2.0f)
            pitch = GetComponent<SetSampleRate>().sampleRate / 60;
        else
            pitch = GetComponent<SetSampleRate>().sampleRate;
        GetComponent<AudioSource>().pitch = pitch;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
