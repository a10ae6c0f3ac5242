/*
 * Tests of the web-backed pages against the local server Phone.Start reaches through http_proxy.
 * They cover the brand, search, price and newest lists opening Detail Doa, location and keyword
 * schedule lists that set alarms, a news image lookup, a currency calculator, a quote service, and
 * lists with the server unreachable.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Myapp.Tests
{
	public class WebTests
	{
		[Fact]
		public void ListBrand_lists_brands_then_their_gadgets_then_opens_Detail_Doa()
		{
			Phone.Start();
			Phone.Do("open ListBrand");
			// WaitFor polls at most ten one-second waits, so the brand list must load within that
			// time.
			Assert.Contains("row 8: 3 | Doa Level 8", Phone.WaitFor("row 8"));
			// Filtering by "level 2" leaves exactly one row.
			var screen = Phone.Do("type Search1 level 2");
			Assert.Contains("row 1: 3 | Doa Level 2", screen);
			Assert.DoesNotContain("row 2", screen);

			Phone.Do("pick 1");
			Assert.Contains("row 3: Doa sesudah makan 2.3", Phone.WaitFor("row 3"));
			Assert.DoesNotContain("row 2", Phone.Do("type Search1 sesudah"));

			Phone.Do("pick 1");
			Assert.Contains("\"Doa sesudah makan 2.3\"", Phone.WaitFor("== Detail Doa =="));

			// the same row picked again opens it again
			Phone.Do("back", "pick 1");
			Assert.Contains("\"Doa sesudah makan 2.3\"", Phone.WaitFor("== Detail Doa =="));
			// Two backs return to the brand list, whose row 1 still opens Doa Level 2.
			Phone.Do("back", "back", "pick 1");
			Assert.Contains("== Doa Level 2 ==", Phone.WaitFor("row 3"));
		}

		[Fact]
		public void Mysearch_lists_the_matching_items_or_says_there_are_none()
		{
			Phone.Start();
			Phone.Do("open Mysearch", "tap Button2");
			var all = Phone.WaitFor("row 24");
			// Unfiltered, the search lists exactly 24 items.
			Assert.Contains("row 24", all);
			Assert.DoesNotContain("row 25", all);
			Phone.Do("back", "type 1 makan", "tap Button2");
			var screen = Phone.WaitFor("row 1");
			Assert.Contains("row 1: 3 | Doa sebelum makan 1.3", screen);
			Assert.DoesNotContain("tidur", screen);
			Phone.Do("pick 1");
			Assert.Contains("\"Doa sebelum makan 1.3\"", Phone.WaitFor("== Detail Doa =="));
			Phone.Do("back", "pick 1");
			Assert.Contains("\"Doa sebelum makan 1.3\"", Phone.WaitFor("== Detail Doa =="));

			// A text with no match gives the Data Kosong alert instead of a list.
			Phone.Do("back", "back", "type 1 zakat", "tap Button2");
			Assert.Contains("[alert] Data Kosong", Phone.WaitFor("Data Kosong"));
		}

		[Fact]
		public void Myprice_lists_the_items_in_the_range_and_opens_their_detail()
		{
			Phone.Start();
			// A minimum of 7 with a non-numeric maximum keeps the Maksimal: prompt on screen.
			Assert.Contains("Maksimal:", Phone.Do("open Myprice", "type 1 7", "tap Button2", "type 2 delapan", "tap Button2"));
			Phone.Do("type 2 8", "tap Button2");
			// A maximum of 8 lists six rows, with 7.1 first and 8.3 sixth.
			var screen = Phone.WaitFor("row 6");
			Assert.Contains("row 1: 1 | Doa untuk orang tua 7.1", screen);
			Assert.DoesNotContain("row 7", screen);
			Phone.Do("pick 6");
			Assert.Contains("\"Doa bangun tidur 8.3\"", Phone.WaitFor("== Detail Doa =="));
			Phone.Do("back", "pick 6");
			Assert.Contains("\"Doa bangun tidur 8.3\"", Phone.WaitFor("== Detail Doa =="));
		}

		[Fact]
		public void ListNewStore_lists_the_20_newest_items()
		{
			Phone.Start();
			Phone.Do("open ListNewStore");
			var screen = Phone.WaitFor("row 20");
			// Exactly 20 rows, with 8.3 first and 2.2 twentieth.
			Assert.Contains("row 1: 3 | Doa bangun tidur 8.3", screen);
			Assert.DoesNotContain("row 21", screen);
			Phone.Do("pick 20");
			Assert.Contains("\"Doa sebelum makan 2.2\"", Phone.WaitFor("== Detail Doa =="));
			Phone.Do("back", "pick 20");
			Assert.Contains("\"Doa sebelum makan 2.2\"", Phone.WaitFor("== Detail Doa =="));
		}

		[Fact]
		public void ListStore2_finds_the_city_of_the_location_or_falls_back_to_Jakarta()
		{
			Phone.Start();
			try
			{
				// A location of -6.9, 107.6 gives Bandung; -6.6, 106.8 and an empty Lokasi both
				// fall back to Jakarta.
				Myconstants.lokasi = new Lokasi { latitude = -6.9, longitude = 107.6 };
				Phone.Do("open ListStore2");
				var screen = Phone.WaitFor("Last update");
				Assert.Contains("== Bandung ==", screen);
				Assert.Contains("row 1: 1 | 04:29", screen);
				Assert.Contains("[alert] Set Alarm?: Tambahkan alarm jadwal Subuh?", Phone.Do("pick 1"));
				Phone.Do("answer Yes", "pick 1", "answer Yes");
				// Each Yes sets one alarm; 16140 is 04:29 in seconds (4×3600 + 29×60).
				Assert.Equal(2, Phone.Logged("alarm: Subuh at 16140"));

				Myconstants.lokasi = new Lokasi { latitude = -6.6, longitude = 106.8 };
				Phone.Do("back", "open ListStore2");
				Assert.Contains("== Jakarta ==", Phone.WaitFor("row 1: 1 | 04:32"));

				Myconstants.lokasi = new Lokasi();
				Phone.Do("back", "open ListStore2");
				Assert.Contains("== Jakarta ==", Phone.WaitFor("row 1: 1 | 04:32"));
			}
			finally
			{
				// lokasi is static, so it is reset even after a failed assert, which keeps later
				// tests on a default location.
				Myconstants.lokasi = new Lokasi();
			}
		}

		[Fact]
		public void ListStore3_lists_the_matching_programs_and_sets_an_alarm()
		{
			Phone.Start();
			Phone.Do("open ListStore3 news");
			var screen = Phone.WaitFor("Last update");
			Assert.Contains("row 2: Metro TV | World News Ramadhan | 17:30", screen);
			Assert.DoesNotContain("row 3", screen);
			Phone.Do("pick 2", "answer Yes", "pick 2", "answer Yes");
			// Each Yes sets one alarm; 63000 is 17:30 in seconds (17×3600 + 30×60).
			Assert.Equal(2, Phone.Logged("alarm: World News Ramadhan at 63000"));
		}

		[Fact]
		public void DetailNews_fetches_an_image_when_its_item_has_none()
		{
			Phone.Start();
			// The item has no image field, so the picture shown must come from the server's
			// lookup.
			Phone.Do("open DetailNews {\"gadget\":\"Doa dan dzikir\",\"description\":\"Isi\",\"stampy\":\"2026-12-01\"}");
			var screen = Phone.WaitFor("Image1 image");
			Assert.Contains("Image1 image http://news.example/images/dzikir.jpg", screen);
			Assert.Contains("\"2026-12-01\"", screen);
		}

		[Fact]
		public void Mycalculator_multiplies_the_amount_by_the_rate_and_empties_on_a_bad_amount()
		{
			Phone.Start();
			Phone.Do("open Mycalculator {\"image3\":\"2.5%\",\"gadget\":\"USD\"}");
			// An amount of 4 times the rate of 2.5 is 10, shown in the Rp format as 10,00.
			Assert.Contains("\"Rp 10,00\"", Phone.Do("type 1 4"));
			// A non-numeric amount clears the result.
			Assert.DoesNotContain("Rp", Phone.Do("type 1 empat"));
		}

		[Fact]
		public void QuoteWebservice_returns_a_verse_in_English()
		{
			Phone.Start();
			var verse = Task.Run(() => new QuoteWebservice().GetQuoteJsonAsync()).Result;
			// Either of the two verses is accepted.
			Assert.Contains(verse.Text, new[] { "Our Lord, give us in this world good and in the Hereafter good.", "Indeed, with hardship comes ease." });
		}

		[Fact]
		public void With_the_server_down_a_list_is_empty_and_nothing_crashes()
		{
			Phone.Start();
			var proxy = HttpClient.DefaultProxy;
			try
			{
				HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
				Phone.Do("open ListNewStore");
				var screen = Phone.WaitFor("Data Kosong");
				Assert.Contains("[alert] Data Kosong", screen);
				Assert.DoesNotContain("row 1", screen);
			}
			finally
			{
				HttpClient.DefaultProxy = proxy;
			}
		}
	}
}
