// Stand-in for Unity Ads: there is no ad network here. An ad counts as ready once Initialize has
// run, and Show prints a line in place of the ad.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		static bool initialized;
		public static void Initialize (string gameId, bool testMode) { initialized = true; }
		public static bool IsReady () { return initialized; }
		public static void Show () { System.Console.WriteLine ("[ad stand-in] an ad is shown"); }
	}
}
