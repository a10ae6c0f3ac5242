/*
 * Registered through the Dependency attribute as the IMycompress implementation, it unpacks a
 * gzip-compressed tar archive into the Personal folder, overwriting files already there. A file in
 * the Personal folder wins over an asset with the same name, and ExtractShow simply calls Extract.
 */
using System;
using System.Formats.Tar;
using System.IO;
using System.IO.Compression;
using Xamarin.Forms;

[assembly: Dependency(typeof(Myapp.Droid.Mycompress_Android))]
namespace Myapp.Droid
{
    public class Mycompress_Android : IMycompress
    {
        // a downloaded archive lies in the Personal folder; a Level archive ships in the app's assets
        public void Extract(string filename)
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var filePath = Path.Combine(path, filename);
            using (var archive = File.Exists(filePath) ? File.OpenRead(filePath) : Android.App.Application.Context.Assets.Open(filename))
            using (var tar = new GZipStream(archive, CompressionMode.Decompress))
            {
                TarFile.ExtractToDirectory(tar, path, true);
            }
        }

        public void ExtractShow(string filename)
        {
            Extract(filename);
        }
    }
}
