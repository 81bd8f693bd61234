// Stand-in for the Chartboost ad SDK (namespace ChartboostSDK): an ad service is not rebuilt. Caching makes
// an interstitial ready for its location; showing one uses it up and raises didDismissInterstitial.
// Nothing here clicks an ad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() => name;
	}

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();
		/// <summary>Each interstitial shown, by location.</summary>
		public static readonly List<CBLocation> Shown = new List<CBLocation>();

		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;

		public static void Reset() { cached.Clear(); Shown.Clear(); }
		public static void cacheInterstitial(CBLocation location) => cached.Add(location);
		public static bool hasInterstitial(CBLocation location) => cached.Contains(location);
		public static void showInterstitial(CBLocation location)
		{
			if (!cached.Remove(location)) return;
			Shown.Add(location);
			Debug.Log("Chartboost: interstitial shown at " + location);
			didDismissInterstitial?.Invoke(location);
		}
	}
}
