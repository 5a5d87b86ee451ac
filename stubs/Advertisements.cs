// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. Ready once initialised; a shown ad
// reports Finished, or Failed when the service was never initialised.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) { initialized = true; }

		public static bool IsReady() { return initialized; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Unity Ads: rewarded video shown");
			options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
