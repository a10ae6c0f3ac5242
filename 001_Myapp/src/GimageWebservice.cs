/*
 * Asks a fixed web endpoint for images matching a search text, URL-escaped into the query, and
 * returns the items array of the JSON reply.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Myapp
{
	public class GimageJson
	{
		public string link { get; set; }
	}

	public class GimageObject
	{
		public GimageJson[] items { get; set; }
	}

	public class GimageWebservice
	{
		public async Task<GimageJson[]> GetGimageJsonAsync(string search)
		{
			try
			{
				using var client = new HttpClient();
				client.BaseAddress = new Uri("http://news.example/parse/learndoa/");
				using var response = await client.GetAsync("gimage.php?q=" + Uri.EscapeDataString(search));
				var result = await response.Content.ReadAsStringAsync();
				return JsonConvert.DeserializeObject<GimageObject>(result).items;
			}
			catch (Exception)
			{
				// Any exception in the request or the parsing gives an empty array, but a reply
				// that lacks items gives null.
				return new GimageJson[0];
			}
		}
	}
}
