// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad service is not rebuilt. Initialize
// makes an ad ready; Show reports a finished ad to the options' callback. Not Unity's code.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;
		internal static void Reset() => initialized = false;
		public static bool isInitialized => initialized;
		public static void Initialize(string gameId) => initialized = true;
		public static bool IsReady() => initialized;
		public static bool IsReady(string placementId) => initialized;
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Unity Ads: showing an ad");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
