/*
 * Static settings kept only in memory; the display language starts as "Indonesia" and the purchase
 * text empty.
 */
namespace Myapp.Helpers
{
	public static class Settings
	{
		public static string BuyApp { get; set; } = string.Empty;
		public static int ShowAds { get; set; }
		public static bool ShowMe { get; set; }
		public static string DisplayLanguage { get; set; } = "Indonesia";
	}
}
