/*
 * Fetches brand records over HTTP and returns them as a Brand array. Each call makes a new
 * HttpClient rooted at the constructor's base address, requests the relative path passed in, and
 * deserializes the body as a BrandObject whose value.items is returned.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Myapp.Helpers;

namespace Myapp
{
    public class BrandWebservice
    {
        string baseurl;

        public BrandWebservice()
        {
            baseurl = @"http://news.example/parse/learndoa/";
        }

        public async Task<Brand[]> GetBrandJsonAsync(string url)
        {
			
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(baseurl);

                try {
                    HttpResponseMessage response = await client.GetAsync(url);

                    var result = response.Content.ReadAsStringAsync().Result;

                    var myjson = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

                    BrandObject myDeserializedObjList = JsonConvert.DeserializeObject<BrandObject>(result, myjson);

                    // A body without a value object raises a NullReferenceException here; that and
                    // any network or JSON error give an empty array instead.
                    return myDeserializedObjList.value.items;
                } catch(NullReferenceException ne) {
					return new Brand[0];
                } catch(Exception e) {
                    return new Brand[0];
                }
			
            }			
        }
    }
}
