/*
 * Android side of IMydownload, registered with DependencyService. It fetches baseurl plus the
 * given name and writes the bytes under that same name in the Personal folder. Callers get no task
 * to await. Only the Message overload reports back, sending "Status" on the main thread when the
 * write succeeded.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(Myapp.Droid.Mydownload_Android))]
namespace Myapp.Droid
{
    public class Mydownload_Android : IMydownload
    {
        const string baseurl = "http://api.example/parse/learndoa/";

        public void DownloadMe(string urlfile)
        {
            DownloadNow(urlfile);
        }

        public void DownloadNow(string urlfile)
        {
            Download(urlfile);
        }

        public void DownloadNow(string urlfile, Message message)
        {
            Download(urlfile).ContinueWith(done =>
            {
                // Result is false after any caught failure, and then nothing is sent.
                if (done.Result)
                    Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(new Store(), "Status", message));
            });
        }

        async Task<bool> Download(string urlfile)
        {
            try
            {
                using var client = new HttpClient();
                var data = await client.GetByteArrayAsync(baseurl + urlfile);
                var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                File.WriteAllBytes(Path.Combine(path, urlfile), data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
