/*
 * Android activity that starts the Xamarin.Forms app. OnCreate initializes Forms, sets the toolbar
 * and tab layouts, and stores the app data folder and screen size in shared static helpers. It
 * then registers crash and usage reporting and only afterwards calls LoadApplication, so the App
 * can read those values as it starts.
 */
namespace UXDivers.Norvivo.Mirimex
{
    using Android.App;
    using Android.Content.PM;
    using Android.Runtime;
    using Android.Widget;
    using Android.OS;
    using Android.Content.Res;
    using Android.Content;
    using Xamarin.Forms.Platform.Android;
    using Xamarin.Forms;
    using System;
    using Android.Util;
    using Plugin.Settings;
    using System.Collections.Generic;
    using UXDivers.Norvivo.Mirimex.Helpers;
    using Environment = System.Environment;
    using HockeyApp.Android;
    using HockeyApp;
    using HockeyApp.Android.Metrics;

    /// <summary>
    /// Rotation and size changes are handled by the activity instead of recreating it, and the
    /// screen is locked to portrait.
    /// </summary>
    [Activity(Label = "i Tesori Nascosti", Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/icon", MainLauncher = false)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            ToolbarResource = Resource.Layout.Toolbar;
            TabLayoutResource = Resource.Layout.Tabs;

            // Stored before LoadApplication so app code can build file paths under the personal
            // folder.
            CommonFunction.PathApp = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Screen size in dp
            var metrics = Resources.DisplayMetrics;
            // Both dimensions pass through ConvertPixelsToDp, so this size is in dp while
            // ScreenSizePX keeps raw pixels.
            AppHelper.ScreenSize = new Size(ConvertPixelsToDp(metrics.WidthPixels), ConvertPixelsToDp(metrics.HeightPixels));
            AppHelper.ScreenSizePX = new Size(metrics.WidthPixels, metrics.HeightPixels);
            InitHockeyapp();
                   
            LoadApplication(new App());
        }

        protected override void OnPause()
        {
           base.OnPause();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Init hockey app to report crash , track app usage
        /// </summary>
        private void InitHockeyapp()
        {
            string hockeyAppId = "YOUR_HOCKEYAPP_APP_ID";

            // Crash reporting is registered with the activity, but metrics are registered with the
            // Application object.
            CrashManager.Register(this, hockeyAppId);
            HockeyApp.Android.Metrics.MetricsManager.Register(this.Application, hockeyAppId);
            string eventInfo = "Open_App_Android";
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("open", "ok");
            Dictionary<string, double> measurements = new Dictionary<string, double>();
            measurements.Add("time", 1);

            // Sends one open-app event with a single property and a single measurement of 1. It
            // goes through the cross-platform MetricsManager after the Android one is registered
            // above.
            HockeyApp.MetricsManager.TrackEvent(eventInfo,properties, measurements);
        }

        /// <summary>
        /// Convert PX to DP
        /// </summary>
        /// <param name="pixelValue">px value</param>
        /// <returns>dp value</returns>
        private int ConvertPixelsToDp(float pixelValue)
        {
            // The cast truncates. For example, 1081 px at density 3.0 gives 360.33, which becomes
            // 360 dp.
            return (int)(pixelValue / Resources.DisplayMetrics.Density);
        }
    }
}
