// Stand-in for Mono.Android (no registry serves it): the members of Android.App, Android.Content,
// Android.OS, Android.Runtime, Android.Net, Android.Bluetooth and Java.Util that the Android head calls,
// played by the stand-in device on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenSize = 1024,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
	}
}

namespace Android.Content
{
	public class Context : IJavaObject
	{
		public const string NotificationService = "notification";

		public IntPtr Handle => IntPtr.Zero;

		/// <summary>Creates the activity and runs its OnCreate, as the system does.</summary>
		public void StartActivity(Type type)
		{
			// The activity is created and its OnCreate runs at once on the calling thread, and no
			// OnStart or OnResume follows; on Android, StartActivity returns before the new
			// activity is created.
			var activity = (Android.App.Activity)Activator.CreateInstance(type);
			Android.App.Activity.Current = activity;
			activity.CallOnCreate(null);
		}

		/// <summary>The system's answer to an intent: the Bluetooth request is accepted by the user.</summary>
		public void StartActivity(Intent intent)
		{
			// A Bluetooth enable request is accepted at once, with no dialog. An intent that has
			// neither this action nor an activity type is ignored.
			if (intent.Action == BluetoothAdapter.ActionRequestEnable)
			{
				Console.WriteLine("[system] Allow the app to turn on Bluetooth? The user allows it: Bluetooth is on.");
				CrossBluetoothLE.Current.State = BluetoothState.On;
			}
			else if (intent.ActivityType != null)
				StartActivity(intent.ActivityType);
		}

		public object GetSystemService(string name)
		{
			// Any name but the notification service gives null here, while Android returns a
			// service for each name it defines.
			return name == NotificationService ? Android.App.NotificationManager.Instance : null;
		}

		public void Dispose()
		{
		}
	}

	public class Intent
	{
		public Intent(string action)
		{
			Action = action;
		}

		public Intent(Context packageContext, Type type)
		{
			ActivityType = type;
		}

		public string Action { get; }
		public Type ActivityType { get; }
	}
}

namespace Android.Content.Res
{
	public class Resources
	{
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
	}
}

namespace Android.Util
{
	/// <summary>The stand-in phone's screen: 1080 x 1920 pixels at density 3.</summary>
	public class DisplayMetrics
	{
		public int WidthPixels { get; } = 1080;
		public int HeightPixels { get; } = 1920;
		public float Density { get; } = 3f;
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ApplicationAttribute : Attribute
	{
	}

	public class Application : Context
	{
		readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

		/// <summary>The application context; the system sets it to the Application it creates.</summary>
		public static Context Context { get; set; }

		protected Application(IntPtr javaReference, JniHandleOwnership transfer)
		{
			Context = this;
		}

		public virtual void OnCreate()
		{
		}

		public virtual void OnTerminate()
		{
		}

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);

		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

		internal void Notify(Action<IActivityLifecycleCallbacks> call) => _callbacks.ForEach(call);

		public interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityStarted(Activity activity);
			void OnActivityStopped(Activity activity);
		}
	}

	public class Activity : Context
	{
		/// <summary>The activity in the foreground, kept by the stand-in system.</summary>
		public static Activity Current { get; internal set; }

		/// <summary>
		/// This reads the static context, so it is null when no Application has been constructed;
		/// on Android it is the application the activity belongs to.
		/// </summary>
		public Application Application => Application.Context as Application;
		public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
		public ScreenOrientation RequestedOrientation { get; set; }

		protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Notify(c => c.OnActivityCreated(this, savedInstanceState));
		protected virtual void OnPause() => Application?.Notify(c => c.OnActivityPaused(this));
		protected virtual void OnResume() => Application?.Notify(c => c.OnActivityResumed(this));
		protected virtual void OnDestroy() => Application?.Notify(c => c.OnActivityDestroyed(this));

		// The system's calls into the activity's lifecycle.
		public void CallOnCreate(Bundle bundle) => OnCreate(bundle);
		public void CallOnPause() => OnPause();
		public void CallOnResume() => OnResume();
	}

	public class Notification
	{
		public string Title { get; set; }
		public string Text { get; set; }
		public PendingIntent ContentIntent { get; set; }
	}

	/// <summary>Prints each notification; one with the id of an earlier one replaces it.</summary>
	public class NotificationManager
	{
		internal static readonly NotificationManager Instance = new NotificationManager();

		public static readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification>();

		public void Notify(int id, Notification notification)
		{
			lock (Posted)
				Posted[id] = notification;
			Console.WriteLine("[notification " + id + "] " + notification.Title + ": " + notification.Text);
		}
	}

	public enum PendingIntentFlags
	{
		UpdateCurrent = 134217728,
	}

	public class PendingIntent
	{
		public List<Intent> Intents { get; } = new List<Intent>();
	}

	public class TaskStackBuilder
	{
		readonly PendingIntent _pending = new PendingIntent();

		public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();

		public TaskStackBuilder AddNextIntent(Intent intent)
		{
			_pending.Intents.Add(intent);
			return this;
		}

		/// <summary>
		/// The request code and flags are ignored, and the same PendingIntent comes back each time.
		/// </summary>
		public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags) => _pending;
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}

	public enum BuildVersionCodes
	{
		P = 28,
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Fixed at API level 28, whatever the machine runs.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
		}
	}

	public static class Environment
	{
		public static DirectoryInfo GetExternalStoragePublicDirectory(string type) =>
			new DirectoryInfo(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), type));
	}

	/// <summary>The file system's figures for a path, in blocks of 4096 bytes.</summary>
	public class StatFs
	{
		const long Block = 4096;
		readonly DriveInfo _drive;

		public StatFs(string path)
		{
			_drive = new DriveInfo(Path.GetFullPath(path));
		}

		public long BlockSizeLong => Block;
		public long AvailableBlocksLong => _drive.AvailableFreeSpace / Block;
		public int BlockSize => (int)Block;
		public int AvailableBlocks => (int)AvailableBlocksLong;
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string _value;

		Uri(string value)
		{
			_value = value;
		}

		public static Uri Parse(string uriString) => new Uri(uriString);

		public override string ToString() => _value;
	}
}

namespace Android.Bluetooth
{
	/// <summary>The stand-in phone's Bluetooth radio, whose state Plugin.BLE's stand-in holds.</summary>
	public class BluetoothAdapter
	{
		public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

		public bool IsEnabled => CrossBluetoothLE.Current.State == BluetoothState.On;

		/// <summary>
		/// Turns the radio on at once and always returns true; on Android, Enable is asynchronous
		/// and can return false.
		/// </summary>
		public bool Enable()
		{
			CrossBluetoothLE.Current.State = BluetoothState.On;
			return true;
		}
	}
}

namespace Java.Util
{
	public class Locale
	{
		readonly string _language;
		readonly string _country;

		public Locale(string language, string country)
		{
			_language = language;
			_country = country;
		}

		/// <summary>The device's locale; the stand-in device sets it at start.</summary>
		public static Locale Default { get; set; } = new Locale("en", "US");

		public override string ToString() => string.IsNullOrEmpty(_country) ? _language : _language + "_" + _country;
	}
}
