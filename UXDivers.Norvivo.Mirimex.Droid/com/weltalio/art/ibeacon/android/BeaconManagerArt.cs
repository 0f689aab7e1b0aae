/*
 * Android Application class that, when the process starts, sets the app culture from the device
 * locale and configures AltBeacon scanning. The constructor binds a BeaconManager, adds the beacon
 * parser, registers this object for ranging results and starts a RegionBootstrap for two regions
 * that share one UUID; the library then calls back into this object. Once the beacon service
 * connects, a timer keeps trying StartRanging until a region is ranged, and each ranging pass is
 * copied into ManagerBeacon. Entering the region whose third identifier is 1000 posts a welcome
 * notification at most once per day.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using AltBeaconOrg.BoundBeacon;
using AltBeaconOrg.BoundBeacon.Powersave;
using Android.Bluetooth;
using AltBeaconOrg.BoundBeacon.Startup;
using Plugin.Settings;

namespace com.weltalio.art.ibeacon.android
{
    [Application]
    public class BeaconManagerArt : Application, IBootstrapNotifier, IMonitorNotifier, IJavaObject, IDisposable, IRangeNotifier, Application.IActivityLifecycleCallbacks, IBeaconConsumer
    {
        private RegionBootstrap regionBootstrap;
        private BackgroundPowerSaver backgroundPowerSaver;
        private BeaconManager beaconManager;
        public bool flagBackgroundMode = false;

        /// <summary>
        /// Switches the adapter on directly, without the user dialog; any exception, such as one
        /// caused by a missing adapter, is swallowed.
        /// </summary>
        public void RequestEnableBluetooth()
        {
            try
            {
                BluetoothAdapter mBTAdapter = BluetoothAdapter.DefaultAdapter;
                if (!mBTAdapter.IsEnabled)
                {
                    mBTAdapter.Enable();
                }
            }
            catch (Exception ex)
            {
                 
            }
        }

        /// <summary>
        /// The IntPtr and JniHandleOwnership signature lets the runtime create this Application.
        /// The culture is set first so that AppResources strings, including the notification text,
        /// follow the device locale.
        /// </summary>
        public BeaconManagerArt(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            System.Console.WriteLine("START BEACON MANAGER");
            UXDivers.Norvivo.Mirimex.Dependency.Droid.Localize locale = new UXDivers.Norvivo.Mirimex.Dependency.Droid.Localize();
            var curCulture = locale.GetCurrentCultureInfo();
            UXDivers.Norvivo.Mirimex.Resources.AppResources.Culture = curCulture;
            locale.SetLocale(curCulture);

            if (beaconManager != null)
            {
                beaconManager = null;
            }
            beaconManager = BeaconManager.GetInstanceForApplication(this);
            // Bind connects to the beacon service asynchronously, and OnBeaconServiceConnect is
            // called once the service is ready.
            beaconManager.Bind(this);
            // This parser lets the library decode the beacons whose three identifiers
            // DidRangeBeaconsInRegion later reads as UUID, major and minor.
            beaconManager.BeaconParsers.Add(new BeaconParser().
                SetBeaconLayout("m:2-3=0215,i:4-19,i:20-21,i:22-23,p:24-24,d:25-25"));

            beaconManager.SetBackgroundMode(false);
            beaconManager.AddRangeNotifier(this);

            backgroundPowerSaver = new BackgroundPowerSaver(this);

            var regions = new System.Collections.Generic.List<Region>();
            // The first region matches any major and minor of this UUID; the second matches only
            // major 1 with minor 1000.
            regions.Add(new Region("com.art.beacon.opere", Identifier.Parse("F7826DA6-4FA2-4E98-8024-BC5B71E0860E"), null, null));
            regions.Add(new Region("com.art.beacon.welcome", Identifier.Parse("F7826DA6-4FA2-4E98-8024-BC5B71E0860E"), Identifier.FromInt(1), Identifier.FromInt(1000)));

            // Monitoring starts here, and entering or leaving these regions is reported through
            // DidEnterRegion and DidExitRegion on this object.
            regionBootstrap = new RegionBootstrap(this, regions);
        }
        public void DidDetermineStateForRegion(int p0, Region p1)
        {
        }

        public void DidEnterRegion(Region p0)
        {
            System.Console.WriteLine("ENTER IN REGION: " + p0);
            // Only the second region sets its third identifier, so entering the first region never
            // posts the notification.
            if (p0.Id3 != null)
            {
                if (p0.Id3.ToInt() == 1000)
                {
                    SendNotification();
                }
            }
        }

        public void DidExitRegion(Region p0)
        {
            System.Console.WriteLine("EXIT IN REGION: " + p0);
        }

        public void DidRangeBeaconsInRegion(ICollection<Beacon> p0, Region p1)
        {
            try
            {
                if (p0.Count > 0)
                {
                    foreach (Beacon beacon in p0)
                    {

                        // Each call stamps FirstDetect and LastDetect with the same current time.
                        ManagerBeacon.AddOrReplace(new ManagerBeacon.cust_beacons()
                        {
                            Distance = beacon.Distance,
                            FirstDetect = DateTime.Now,
                            LastDetect = DateTime.Now,
                            Major = beacon.Id2.ToInt(),
                            Minor = beacon.Id3.ToInt(),
                            UUID = beacon.Id1.ToUuid().ToString(),
                            isNotDetected = false

                        });
                    }
                }

                // Runs after every ranging pass, even when no beacon was seen, so an empty pass
                // still reaches ManagerBeacon.
                ManagerBeacon.RemovedNotDetect();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        public void StopRanging()
        {
            try
            {
                foreach (var _region in beaconManager.RangedRegions)
                {
                    beaconManager.StopRangingBeaconsInRegion(_region);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }
        public void StartRanging()
        {
            try
            {
                foreach (var _region in beaconManager.MonitoredRegions)
                {
                    // A region is started only while the library reports that none is being
                    // ranged, so a call made during active ranging starts nothing.
                    if (beaconManager.RangedRegions.Count <= 0)
                        beaconManager.StartRangingBeaconsInRegion(_region);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        private void SendNotification()
        {
            bool CanNotification = false;
            // The stored value holds the DateTime ticks of the last welcome; 0 means none was ever
            // sent.
            var tsEnterMuseo = CrossSettings.Current.GetValueOrDefault<long>("tsEnterMuseo", 0);

            if (tsEnterMuseo == 0)
            {
                CanNotification = true;
            }
            else
            {

                DateTime lastWelcome = new DateTime(tsEnterMuseo);

                // Days counts whole days, so at least 24 hours must pass. A welcome sent at 10:00
                // blocks another at 09:59 the next day and allows one from 10:00 onward.
                if ((DateTime.Now - lastWelcome).Days > 0)
                {
                    CanNotification = true;
                }
                else
                {
                    CanNotification = false;
                }
            }


            if (CanNotification)
            {
                // salvato TS entrata per bloccare nuova notification fino 24h


                CrossSettings.Current.AddOrUpdateValue<long>("tsEnterMuseo", DateTime.Now.Ticks);
                // The timestamp is saved before the notification is built, so a failure below
                // still blocks another attempt for a day.
                NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);

                var contentTitle = UXDivers.Norvivo.Mirimex.Resources.AppResources.strMsgPushBenvenuto;

                var alarmSound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

                var builder = new global::Android.Support.V4.App.NotificationCompat.Builder(Application.Context)
                        .SetContentTitle(UXDivers.Norvivo.Mirimex.Resources.AppResources.strNomeApp)
                        .SetContentText(contentTitle)
                        .SetOnlyAlertOnce(true)
                        .SetSound(alarmSound)
                        .SetSmallIcon(Resource.Drawable.logo);

                builder.SetAutoCancel(true); // auto dismiss

                // build a back stack for our contentIntent and ensure the Up button in the child
                // activity brings the user back to the appropriate place in our app
                var stackBuilder = global::Android.App.TaskStackBuilder.Create(Application.Context);
                // Tapping the notification opens SplashActivity, which then starts the main
                // screen.
                stackBuilder.AddNextIntent(new Intent(this, typeof(UXDivers.Norvivo.Mirimex.SplashActivity)));
                var resultPendingIntent = stackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent);
                builder.SetContentIntent(resultPendingIntent);

                // The id is fixed at 1, so a later welcome replaces an earlier one that is still
                // shown.
                notificationManager.Notify(1, builder.Build());
            }
        }
        public override void OnCreate()
        {
            base.OnCreate();
            // Registers this object for activity lifecycle events; all of its handlers are empty.
            RegisterActivityLifecycleCallbacks(this);
        }
        public override void OnTerminate()
        {
            base.OnTerminate();
            this.UnregisterActivityLifecycleCallbacks(this);

            if (beaconManager != null)
            {
                beaconManager.Unbind(this);
            }
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnBeaconServiceConnect()
        {
            // StartRanging only starts regions already in MonitoredRegions, so while none is
            // ranged the timer restarts and tries again every 2 seconds. It stops for good once
            // one region is ranged.
            System.Timers.Timer tmr = new System.Timers.Timer(2000);
            tmr.Elapsed += (s, e) =>
            {
                tmr.Stop();
                StartRanging();

                if (beaconManager.RangedRegions.Count <= 0)
                {
                    tmr.Start();
                }
            };
            tmr.Start();
        }
    }
}
