// Stand-ins for HockeyApp.Android, MvvmCross's BLE plugin, Android.Support.V4's NotificationCompat and
// the UI kit's Android label renderer (no registry serves them): the members the Android head calls.
using System;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace HockeyApp.Android
{
	public static class CrashManager
	{
		public static string AppId { get; private set; }

		public static void Register(Context context, string appId) => AppId = appId;
	}
}

namespace HockeyApp.Android.Metrics
{
	public static class MetricsManager
	{
		public static string AppId { get; private set; }

		public static void Register(global::Android.App.Application application, string appId) => AppId = appId;
	}
}

namespace MvvmCross.Platform.Plugins
{
	public class MvxPluginBootstrapAction<TPluginManager>
	{
	}
}

namespace MvvmCross.Plugins.BLE
{
	public class PluginLoader
	{
	}
}

namespace Android.Support.V4.App
{
	public static class NotificationCompat
	{
		public class Builder
		{
			readonly Notification _notification = new Notification();

			public Builder(Context context)
			{
			}

			public Builder SetContentTitle(string title)
			{
				_notification.Title = title;
				return this;
			}

			public Builder SetContentText(string text)
			{
				_notification.Text = text;
				return this;
			}

			public Builder SetContentIntent(PendingIntent intent)
			{
				_notification.ContentIntent = intent;
				return this;
			}

			/// <summary>
			/// These four setters ignore their argument and return the builder unchanged in this
			/// stub, unlike Android's NotificationCompat.Builder, which keeps the sound, small
			/// icon, alert-once and auto-cancel settings in the notification it builds.
			/// </summary>
			public Builder SetOnlyAlertOnce(bool onlyAlertOnce) => this;
			public Builder SetSound(global::Android.Net.Uri sound) => this;
			public Builder SetSmallIcon(int icon) => this;
			public Builder SetAutoCancel(bool autoCancel) => this;

			public Notification Build() => _notification;
		}
	}
}

namespace UXDivers.Norvivo.Shared
{
	/// <summary>A label renderer that draws the label with the font file the subclass names for its
	/// font family.</summary>
	public abstract class NorvivoCustomFontLabelRenderer : LabelRenderer
	{
		protected abstract bool CheckIfCustomFont(string fontFamily, FontAttributes attributes, out string fontFileName);

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			string fontFileName;
			if (e.NewElement != null && CheckIfCustomFont(e.NewElement.FontFamily, e.NewElement.FontAttributes, out fontFileName))
				Control.Typeface = fontFileName;
		}
	}
}
