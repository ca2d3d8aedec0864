// Stand-in for Unity Ads (UnityEngine.Advertisements), the video ad service. Ads come from the
// network and these machines have none, so no ad is ever ready, and Show answers Failed.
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

		/// <summary>False: no ad has loaded, as none can without a network.</summary>
		public static bool IsReady(string placementId) { return false; }

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("[Unity Ads] Show " + (placementId ?? "(default placement)") + ": no ad ready");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}
