/*
 * Plays an audio file from the app's personal folder with Android's MediaPlayer and is registered
 * for DependencyService. Each call creates its own player, which is released when playback
 * completes or setup throws.
 */
using System;
using Xamarin.Forms;
using System.IO;
using Myapp.Droid;
using Android.Media;

[assembly: Dependency(typeof(Myapp.Droid.Mysound_Android))]
namespace Myapp.Droid
{
    public class Mysound_Android:IMysound
    {
        public Mysound_Android()
        {
        }
        public void Play(string filename)
        {
            var path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var filePath = Path.Combine(path, filename);
            var player =new MediaPlayer();
            try
            {
                player.SetVolume(0.5f, 0.5f);
                player.SetDataSource(filePath);
                // Prepare loads the source synchronously, so Start begins playback only after
                // loading finishes.
                player.Prepare();
                player.Start();
                player.Completion += (sender, e) =>
                {
                    player.Release();
                };
            }catch(Exception e)
            {
                // Any setup failure, such as a missing file, is swallowed after release, so
                // nothing plays and no error reaches the caller.
                player.Release();
            }
            
        }
    }
}
