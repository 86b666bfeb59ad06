/*
 * Starts the Android app as its one launcher activity, which Android keeps alive rather than
 * recreating on rotation and screen-size changes. It sets up Xamarin.Essentials, then
 * Xamarin.Forms, then loads the shared App, and passes Android's permission answers to Essentials
 * before the base class sees them.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using PiracyAttacks;

namespace NavareaWarnings.Droid
{
    [Activity(Label = "Navarea Warnings", Icon = "@drawable/piracyattacks", Theme = "@style/Theme.AppCompat.Light.DarkActionBar", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // Both Init calls must come before this, since App builds its Forms pages in its
            // constructor.
            LoadApplication(new App());
        }

        /// <summary>
        /// Hands the answers to permission requests on to Xamarin.Essentials.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
