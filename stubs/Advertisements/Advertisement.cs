// Stands in for Unity Ads (UnityEngine.Advertisements): always ready; an ad ends with the result the host set.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>The result every shown ad reports; set by the host or a test.</summary>
		public static ShowResult showResult = ShowResult.Finished;

		public static bool IsReady(string placementId)
		{
			return true;
		}

		/// <summary>Reports before it returns.</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ad " + placementId + " shown: " + showResult);
			if (options != null && options.resultCallback != null) {
				options.resultCallback(showResult);
			}
		}
	}
}
