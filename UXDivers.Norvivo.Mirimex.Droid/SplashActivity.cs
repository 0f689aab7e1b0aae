/*
 * Launcher activity that shows the splash theme and immediately starts MainActivity; NoHistory
 * keeps it off the back stack, so Back never returns to it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace UXDivers.Norvivo.Mirimex
{
	[Activity(Label = "i Tesori Nascosti", Theme = "@style/Theme.Splash", Icon = "@drawable/icon", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
	public class SplashActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			StartActivity(typeof(MainActivity));
		}
	}

}
