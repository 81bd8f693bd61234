/*
 * Keeps one analytics object alive across scene loads and passes category and action pairs to a
 * GoogleAnalyticsV3 component on the same GameObject; logging depends on Start having cached that
 * component first.
 */
using UnityEngine;

public class AnalyticsHandler : MonoBehaviour 
{
	GoogleAnalyticsV3 gAV3;
	private static AnalyticsHandler instance;
	public static AnalyticsHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = GameObject.FindObjectOfType<AnalyticsHandler>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		// When an instance is already registered, the new copy destroys itself, so events go
		// through one object.
		if (instance)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			GameObject.DontDestroyOnLoad(gameObject);
		}
	}
	// Use this for initialization
	void Start () 
	{
		gAV3 = gameObject.GetComponent<GoogleAnalyticsV3> ();
	}
	public void LogGamerEvent(string gamerEventCategory,string gamerEventAction)
	{
		gAV3.LogEvent (new EventHitBuilder ().SetEventCategory(gamerEventCategory).SetEventAction(gamerEventAction));
	}

}
