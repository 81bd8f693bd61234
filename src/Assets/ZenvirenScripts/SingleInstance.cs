/*
 * Creates the prefab once, keeps that copy across scene loads, and always destroys this host
 * object.
 */
using UnityEngine;

public class SingleInstance : MonoBehaviour 
{

    public GameObject prefab;
    private static Object instance;

	void Awake () 
    {
        if (!instance)
        {
            instance = Instantiate(prefab);

            DontDestroyOnLoad(instance);
        }

        DestroyImmediate(gameObject);
	}
	
}
