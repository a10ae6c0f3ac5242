/*
 * Fetches Store arrays as JSON from paths relative to a base URL. It also wraps the platform
 * extract and download services, each behind a one-second delay. Every method turns an exception
 * into an empty array or false instead of throwing.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Myapp
{
    public class StoreWebservice
    {
        string baseurl;

        public StoreWebservice()
        {
            baseurl = "http://api.example/parse/learndoa/";
        }

        /// <summary>
        /// The custom URL becomes the HttpClient base address, so it needs a trailing slash for
        /// relative paths to be appended to it.
        /// </summary>
        public StoreWebservice(string customurl)
        {
            baseurl = customurl;
        }

        /// <summary>
        /// url is resolved against baseurl; with the default base, "storeq4.php?order=1" becomes
        /// ".../learndoa/storeq4.php?order=1".
        /// </summary>
        public async Task<Store[]> GetStoreJsonAsync(string url)
        {
            try
            {
                using HttpClient client = new HttpClient();
                client.BaseAddress = new Uri(baseurl);

                using HttpResponseMessage message = await client.GetAsync(url);

                string raw = message.Content.ReadAsStringAsync().Result;
                // Null JSON values are skipped, leaving the matching properties at their defaults.
                var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
                StoreObject x = JsonConvert.DeserializeObject<StoreObject>(raw, settings);

                // The body must have the shape value.items; if value is missing, the null
                // reference is caught and an empty array is returned.
                return x.value.items;
            }
            catch
            {
                // Callers get zero results instead of an exception on network, parse or shape
                // errors.
                return new Store[0];
            }
        }


        public async Task<bool> ExtractAsync(string filename)
        {
            try
            {
                await Task.Delay(1000);
                // A true result only means Extract returned without throwing.
                DependencyService.Get<IMycompress>().Extract(filename);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> DownloadAsync(string filename)
        {
            try
            {
                await Task.Delay(1000);
                DependencyService.Get<IMydownload>().DownloadNow(filename);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> DownloadAsync(string filename, Message message)
        {
            try
            {
                await Task.Delay(1000);
                // Same as the other overload, but the Message is handed to the download service
                // along with the file name.
                DependencyService.Get<IMydownload>().DownloadNow(filename, message);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
