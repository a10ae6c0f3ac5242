/*
 * Reader tests, each on a fresh phone from Phone.Start, drive the app by screen commands and check
 * the rendered text, the files in the Personal folder and the log. They cover Detail Doa opened
 * from a shipped archive, books downloaded on request, the Challenge reader's shuffled order and
 * autoplay, and Favorites saved from both readers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Myapp.Tests
{
	public class ReaderTests
	{
		/// <summary>
		/// On Unix, Personal is HOME, which Phone.Start points at a new temp folder, so call this
		/// only after Phone.Start.
		/// </summary>
		static string Personal(string path) { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path); }

		[Fact]
		public void Level_extracts_its_archive_and_opens_Detail_Doa_at_the_first_item()
		{
			Phone.Start();
			Assert.Contains("labelLoading \"Loading...\"", Phone.Do("tap Button1"));

			var screen = Phone.WaitFor("== Detail Doa ==");
			Assert.Contains("\"Doa sebelum tidur 1.1\"", screen);
			Assert.Contains("web: image file://" + Personal("a0/svg/a0b1.svg"), screen);
			Assert.True(File.Exists(Personal("a0/mp3/a0b3.mp3")));

			Assert.Contains("web: بِاسْمِكَ اللَّهُمَّ أَحْيَا وَأَمُوتُ", Phone.Do("tap Button6"));
			Assert.Contains("web: Dengan nama-Mu ya Allah aku hidup dan aku mati", Phone.Do("tap Button6"));
			// Three more taps bring back the item's svg image.
			Assert.Contains("a0b1.svg", Phone.Do("tap Button6", "tap Button6", "tap Button6"));

			Phone.Do("tap Button2");
			Assert.Equal(1, Phone.Logged("MediaPlayer plays " + Personal("a0/mp3/a0b1.mp3")));

			// With the mp3 deleted, another tap plays nothing, so the play count stays at 1.
			File.Delete(Personal("a0/mp3/a0b1.mp3"));
			Phone.Do("tap Button2");
			Assert.Equal(1, Phone.Logged("MediaPlayer plays " + Personal("a0/mp3/a0b1.mp3")));
		}

		[Fact]
		public void Next_and_prev_stop_at_the_ends_of_the_level()
		{
			Phone.Start();
			Phone.Do("tap Button1");
			Phone.WaitFor("== Detail Doa ==");

			// Prev at the first item stays on 1.1. Three nexts from 1.1 stop at 1.3, the last of
			// three, so one prev then gives 1.2.
			Assert.Contains("\"Doa sebelum tidur 1.1\"", Phone.Do("tap Button4"));
			Assert.Contains("\"Doa sebelum makan 1.3\"", Phone.Do("tap Button5", "tap Button5", "tap Button5"));
			Assert.Contains("\"Doa bangun tidur 1.2\"", Phone.Do("tap Button4"));
		}

		[Fact]
		public void A_level_whose_archive_is_missing_does_not_open()
		{
			Phone.Start();
			// Without the level's shipped archive, Button8 must leave the Level tab showing.
			Phone.Without(Path.Combine(AppContext.BaseDirectory, "Assets", "a0i1.tar.gz"), () =>
			{
				Phone.Do("tap Button8", "wait 2");
				Assert.Equal("Level", Screen.Current.Title);
			});
		}

		[Fact]
		public void A_book_is_downloaded_once_when_the_user_agrees_then_opens_without_asking()
		{
			Phone.Start();
			Assert.Contains("[alert] Download?: Would you like to download Iqra data  [No] [Yes]", Phone.Do("tab Book", "tap Button1"));
			// Answering No starts no download and saves no archive.
			Assert.DoesNotContain("Downloading", Phone.Do("answer No", "wait 2"));
			Assert.False(File.Exists(Personal("a1b1.tar.gz")));

			Assert.Contains("labelLoading \"Downloading...\"", Phone.Do("tap Button1", "answer Yes"));
			var screen = Phone.WaitFor("== Detail Doa ==");
			Assert.Contains("\"Iqra 1 halaman 1\"", screen);
			Assert.Contains("*2 Book", Phone.Do("back"));

			// The archive is now saved, so a second tap opens the book without asking.
			Assert.DoesNotContain("[alert]", Phone.Do("tap Button1"));
			Assert.Contains("\"Iqra 1 halaman 1\"", Phone.WaitFor("== Detail Doa =="));
		}

		[Fact]
		public void A_download_the_server_refuses_opens_nothing()
		{
			Phone.Start();
			Phone.Without(Path.Combine(Phone.Root, "stubs/server/files/a6b1.tar.gz"), () =>
			{
				// The server lacks the file, so the download fails: the Book tab stays and no
				// archive is written.
				Phone.Do("tab Book", "tap Button6", "answer Yes", "wait 3");
				Assert.Equal("Book", Screen.Current.Title);
				Assert.False(File.Exists(Personal("a6b1.tar.gz")));
			});
		}

		/// <summary>
		/// Reads the image line of the current item and of the next two, so it must start at item 1
		/// of three.
		/// </summary>
		static List<string> Order()
		{
			var order = new List<string>();
			for (var i = 0; i < 3; i++)
				order.Add((i == 0 ? Screen.Render() : Phone.Do("tap Button5")).Split('\n').First(l => l.Contains("web: image")));
			return order;
		}

		[Fact]
		public void Challenge_shows_a_level_in_an_order_that_changes_between_openings()
		{
			Phone.Start();
			Phone.Do("tab Challenge", "tap Button1");
			var screen = Phone.WaitFor("== Learn Iqra 1 ==");
			Assert.Contains("\"1/3\"", screen);

			var first = Order();
			Assert.Equal(3, first.Distinct().Count());
			Assert.Contains("\"3/3\"", Phone.Do("tap Button5"));
			Assert.Contains("\"2/3\"", Phone.Do("tap Button4"));

			// Reopens up to ten times until the order differs. If each opening picks one of the
			// six orders evenly, the odds that all ten repeat the first are (1/6)^10.
			var changed = false;
			for (var opening = 0; opening < 10 && !changed; opening++)
			{
				Phone.Do("tap Button6", "tap Button1");
				Phone.WaitFor("== Learn Iqra 1 ==");
				changed = !Order().SequenceEqual(first);
			}
			Assert.True(changed);
		}

		[Fact]
		public void Challenge_plays_on_by_itself_with_sound_and_stops_at_the_last_item_or_a_second_tap()
		{
			Phone.Start();
			Phone.Do("tab Challenge", "tap Button1");
			Phone.WaitFor("== Learn Iqra 1 ==");

			Phone.Do("tap Button8", "tap Button3", "wait 4");
			// The second Button3 tap stops autoplay at 2/3, after one sound.
			Assert.Contains("\"2/3\"", Phone.Do("tap Button3", "wait 4"));
			Assert.Equal(1, Screen.Log.Count(l => l.StartsWith("MediaPlayer plays")));

			// Restarted, autoplay reaches 3/3 and stays there, with one more sound.
			Assert.Contains("\"3/3\"", Phone.Do("tap Button3", "wait 4"));
			Assert.Contains("\"3/3\"", Phone.Do("wait 3"));
			Assert.Equal(2, Screen.Log.Count(l => l.StartsWith("MediaPlayer plays")));
		}

		[Fact]
		public void A_book_downloaded_from_Challenge_opens_one_reader()
		{
			Phone.Start();
			Phone.Do("tab Challenge", "tap Button11", "answer Yes");
			Assert.Contains("\"1/2\"", Phone.WaitFor("== Iqra Book 1 =="));
			// The wait gives any second reader time to open before the back is checked.
			Phone.Do("wait 2");

			Assert.Contains("== Challenge ==", Phone.Do("back"));
			Assert.DoesNotContain("(back)", Screen.Render());
		}

		[Fact]
		public void Favorites_list_what_both_readers_saved_and_open_Detail_Doa_at_the_item()
		{
			Phone.Start();
			Phone.Do("tap Button2");
			Phone.WaitFor("== Detail Doa ==");
			// One next from the first item, then Button1, saves item 2.2.
			Phone.Do("tap Button5", "tap Button1", "answer OK", "back");

			Phone.Do("tab Challenge", "tap Button1");
			Phone.WaitFor("== Learn Iqra 1 ==");
			Assert.Contains("Bookmark saved Iqra 1 - 2", Phone.Do("tap Button5", "tap Button1"));
			Phone.Do("answer OK", "tap Button6");

			var screen = Phone.Do("tab Favorites");
			Assert.Contains("row 1: Doa sebelum makan 2.2", screen);
			Assert.Contains("row 2: Iqra 1 - 2", screen);
			screen = Phone.Do("type Search1 iqra");
			Assert.DoesNotContain("Doa sebelum makan", screen);

			// Typing nothing clears the filter, so row 1 is the Detail Doa favorite again.
			Phone.Do("type Search1", "pick 1");
			Assert.Contains("\"Doa sebelum makan 2.2\"", Phone.WaitFor("== Detail Doa =="));
		}
	}
}
