/*
 * Holds location types: Lokasi with coordinates, city and an active flag, the IMylokasi and
 * IMyalarm interfaces, and the classes that mirror the reverse-geocoding JSON from the Google Maps
 * geocode endpoint. GlokasiWebservice requests that endpoint for a latitude and longitude and
 * returns the first result's address components.
 */
using System;
using System.Threading.Tasks;

namespace Myapp
{
    public class Lokasi
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
        public string city { get; set; }
        public bool active { get; set; }

        public Lokasi()
        {
            // A new location starts as not active.
            active = false;
        }
    }

    public interface IMylokasi
    {
        Lokasi GetLokasi();
    }

    public class GlokasiJson
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public string[] types { get; set; }
    }

    public class GlokasiItems
    {
        public GlokasiJson[] address_components { get; set; }
    }

    public class GlokasiObject
    {
        public GlokasiItems[] results { get; set; }
    }

    public class GlokasiWebservice
    {
        /// <summary>
        /// Both coordinates are inserted into the query as given. A null response object fails with
        /// NullReferenceException and an empty results array fails with an index error; either is
        /// caught, and the method returns an empty array instead of throwing.
        /// </summary>
        public async Task<GlokasiJson[]> GetGlokasiJsonAsync(string parentlat, string parentlong)
        {
            using var httpClient = new System.Net.Http.HttpClient();
            httpClient.BaseAddress = new Uri("http://maps.google.com/maps/api/geocode/");
            using var response = await httpClient.GetAsync("json?latlng=" + parentlat + "," +parentlong + "&sensor=false");
            var responseString = response.Content.ReadAsStringAsync().Result;

            GlokasiJson[] gobj;

            try
            {
                GlokasiObject data = Newtonsoft.Json.JsonConvert.DeserializeObject<GlokasiObject>(responseString);
                gobj = data.results[0].address_components;

            }
            catch (System.NullReferenceException)
            {
                gobj = new GlokasiJson[0];
            }
            catch (Exception)
            {
                gobj = new GlokasiJson[0];
            }


            return gobj;
	    }
    }

    public interface IMyalarm
    {
        void SaveAlarm(string title, int stamp);
    }
}
