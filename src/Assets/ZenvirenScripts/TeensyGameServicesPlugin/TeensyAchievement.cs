/*
 * Serializable achievement with a name, iOS and Android IDs, points.
 */
using UnityEngine;

[System.Serializable]
public class TeensyAchievement{
	
	public string Name;
	public string iOSID;
	public string androidID;
	public string points;
}
