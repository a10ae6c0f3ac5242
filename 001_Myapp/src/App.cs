/*
 * Sets up app-wide static values (font sizes, a size multiplier, view dimensions, colours, the
 * device brand) and creates the three databases once, before any page is built, so pages
 * constructed after them can reach them through the static properties.
 */
using Xamarin.Forms;

namespace Myapp
{
	public class App : Application
	{
		public static int FFemto = 8, FPico = 10, FNano = 12, FMicro = 14, FSmall = 16, FMedium = 18, FLarge = 22;
		public static double PMulti = 1;
		public static int WebviewW = 320, WebviewH = 320, WebviewH1 = 160, WebviewH2 = 240, MenuW1 = 60;
		public static string DeviceBrand = string.Empty;
		public static Color VeryDarkBlue = Color.FromHex("0f5fb3");
		public static Color BlackishGrey = Color.FromHex("37474F");

		public static StoreDatabase StoreDatabase { get; private set; }
		public static PesultDatabase PesultDatabase { get; private set; }
		public static GadgetDatabase GadgetDatabase { get; private set; }

		public App()
		{
			StoreDatabase = new StoreDatabase();
			PesultDatabase = new PesultDatabase();
			GadgetDatabase = new GadgetDatabase();

			var tabs = new TabbedPage();
			tabs.Children.Add(new Mymenu());
			tabs.Children.Add(new Mymenu2());
			tabs.Children.Add(new Mymenu4());
			tabs.Children.Add(new ListPesult());
			tabs.Children.Add(new Myabout());
			tabs.Children.Add(new Myother());
			// Wrapping the tabs in a NavigationPage lets any tab push further pages onto one
			// shared stack.
			MainPage = new NavigationPage(tabs);
		}
	}
}
