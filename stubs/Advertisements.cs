// Stand-in for the ad service (UnityEngine.Advertisements): no ad is fetched or shown, a line says one would be.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static void Show () {
			System.Console.WriteLine ("ad shown");
		}
	}
}
