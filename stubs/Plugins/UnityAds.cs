// Stand-in for Unity Ads (UnityEngine.Advertisements), the video ad service: a plain stand-in
// that lets the game's ad path run. An ad is always ready, and Show prints that one played and
// answers Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>The phone player the game runs as is a platform the service supports.</summary>
		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId, bool testMode)
		{
			Engine.Print("[Unity Ads] Initialize " + appId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("[Unity Ads] Show " + (placementId ?? "(default placement)") + ": an ad played to its end");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
