/*
 * Fetches one quote as JSON from a fixed HTTP endpoint and deserializes it into a QuoteJson.
 * Failures are not thrown to the caller; they return an empty QuoteJson whose properties are all
 * null.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System;

namespace Myapp
{
    public class QuoteWebservice
    {
        public QuoteWebservice()
        {
        }

        public async Task<QuoteJson> GetQuoteJsonAsync()
        {
            try
            {
                using var client = new HttpClient();
                // The query string is part of the base address, so GetAsync(string.Empty) requests
                // exactly this URL.
                client.BaseAddress = new Uri("http://verses.example/api/verse/?lang=en");
                using var response = await client.GetAsync(string.Empty);
                // The status code is not checked, so any response body reaches the deserializer.
                var resultString = response.Content.ReadAsStringAsync().Result;
                // JSON nulls are skipped, and any property missing from the response keeps its
                // default null.
                QuoteJson quoteList = JsonConvert.DeserializeObject<QuoteJson>(resultString, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                return quoteList;
            }
            catch (NullReferenceException ecr)
            {
                // Both catch blocks return a new empty object, so callers must check for null
                // properties.
                return new QuoteJson();
            }
            catch (Exception e)
            {
                return new QuoteJson();
            }
        }
    }

    /// <summary>
    /// Holds the quote fields as strings.
    /// </summary>
    public class QuoteJson
    {
        public QuoteJson()
        { }

        public string Chapter { get; set; }
        public string ChapterName { get; set; }
        public string Text { get; set; }
        public string Id { get; set; }
        public string ScriptId { get; set; }
        public string TransId { get; set; }
    }
}
