// Stand-in for the Google Analytics plugin (GoogleAnalyticsV3, EventHitBuilder): an analytics service is
// not rebuilt. The tracker is a MonoBehaviour; the first one awake stays the instance while it lives, so a
// later scene's copy doesn't take its hits. Each screen and event hit is kept in Hits and logged.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;
	/// <summary>Every hit sent, as "screen: name" or "event: category/action".</summary>
	public readonly List<string> Hits = new List<string>();

	void Awake()
	{
		if (!instance) instance = this;
	}

	public void LogScreen(string title)
	{
		Hits.Add("screen: " + title);
		Debug.Log("Analytics screen " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Hits.Add("event: " + builder.category + "/" + builder.action);
		Debug.Log("Analytics event " + builder.category + "/" + builder.action);
	}
}

public class EventHitBuilder
{
	internal string category = "", action = "";
	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}
