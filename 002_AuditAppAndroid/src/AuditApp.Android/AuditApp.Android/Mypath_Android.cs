/*
 * Builds paths under the app's personal folder for shared Xamarin.Forms code, registered by the
 * Dependency attribute so DependencyService can resolve it.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Myapp.Droid;

[assembly: Dependency(typeof(Myapp.Droid.Mypath_Android))]
namespace Myapp.Droid
{
    public class Mypath_Android:IMypath
    {
        public Mypath_Android()
        {

        }
        public string GetImage(string foldername, string filename)
        {
            var path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var filePath = Path.Combine(path, foldername, filename);
            filePath = "file://" + filePath;
            return filePath;
        }
        public bool CheckFile(string filename)
        {
            var path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            var filePath = Path.Combine(path, filename);
            // Returns true when the file is absent, so callers read true as missing.
            if (!File.Exists(filePath))
            {
                return true;
            }
            return false;
        }
    }
}
