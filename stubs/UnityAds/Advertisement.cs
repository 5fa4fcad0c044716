// Stand-in for Unity Ads (UnityEngine.Advertisements): once initialized, the stand-in's video placement is
// ready; a shown video prints a line and ends Finished on the next frame; one not ready ends Failed.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		static bool initialized;

		public static void Initialize(string gameId) {
			initialized = true;
		}

		public static bool IsReady(string placement) {
			return initialized;
		}

		public static void Show(string placement, ShowOptions options) {
			ShowResult result = ShowResult.Failed;
			if (IsReady(placement)) {
				Debug.Log("rewarded video shown: " + placement);
				result = ShowResult.Finished;
			}
			Host.Later(() => options.resultCallback(result));
		}
	}
}
