// Stand-in for Unity Ads: no ad network is reached. An ad "plays" as a printed line and reports
// Finished; a test may make it report another result or be not ready.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady() {
			return ready;
		}

		public static void Show(ShowOptions options) {
			Console.WriteLine("[ad] an ad plays: " + result);
			options.resultCallback(result);
		}
	}
}
