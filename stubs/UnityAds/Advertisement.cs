// Stand-in for Unity Ads (UnityEngine.Advertisements): shows no ad; Show reports ShowResult.Skipped to the callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Skipped }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) { initialized = true; }

		public static bool IsReady() { return initialized; }

		public static void Show(string placementId, ShowOptions options) { options.resultCallback?.Invoke(ShowResult.Skipped); }
	}
}
