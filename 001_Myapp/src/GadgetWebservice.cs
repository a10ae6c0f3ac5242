/*
 * Downloads gadget records over HTTP and returns them as a Gadget array. Each call creates its own
 * HttpClient with the constructor's base address, GETs the relative path it is given, and
 * deserializes the reply as a GadgetObject whose value.items becomes the result.
 */
using System;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Myapp.Helpers;

namespace Myapp
{
    public class GadgetWebservice
    {
        string baseurl;

        public GadgetWebservice()
        {
            baseurl = @"http://news.example/parse/learndoa/";
        }

        public async Task<Gadget[]> GetGadgetJsonAsync(string url)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(baseurl);

                try {
                    HttpResponseMessage response = await client.GetAsync(url);

                    var result = response.Content.ReadAsStringAsync().Result;

                    var myjson = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

                    GadgetObject myDeserializedObjList = JsonConvert.DeserializeObject<GadgetObject>(result, myjson);

                    // If value is absent, the dereference throws a NullReferenceException; that
                    // and any other request or parse failure return an empty array.
                    return myDeserializedObjList.value.items;
                } catch(NullReferenceException ne) {
					return new Gadget[0];
                } catch(Exception e) {
                    return new Gadget[0];
                }				
            }
        }
    }
}
