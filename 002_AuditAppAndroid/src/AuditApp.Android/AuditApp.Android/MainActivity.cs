/*
 * Android entry activity: after Forms.Init it records the device's brand in App.DeviceBrand,
 * before the App constructor runs, then loads a new App.
 */
using Android.App;
using Android.OS;

namespace Myapp.Droid
{
    [Activity(Label = "Learn Doa", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);
            App.DeviceBrand = Build.Brand;
            LoadApplication(new App());
        }
    }
}
