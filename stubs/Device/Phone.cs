// The stand-in device: plays Android and the phone for the Android head. It starts the app as Android
// does, runs the one main thread, and takes the commands of the touch screen and the sensors.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using Environment = System.Environment;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Activity = Android.App.Activity;
using Android.OS;
using Android.Runtime;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn
{
	public class Phone
	{
		readonly Screen _screen = new Screen();
		readonly List<AlertArguments> _alerts = new List<AlertArguments>();

		/// <summary>Called with the new state when the network is switched on or off.</summary>
		public event Action<bool> NetworkChanged;

		/// <param name="locale">The device's language, as "it_IT" or "en-US".</param>
		/// <param name="dataFolder">The app's data folder on the device.</param>
		public Phone(string locale, string dataFolder)
		{
			// Environment.SpecialFolder.Personal and MyDocuments give the app the folder Documents of the
			// device's data folder, which stands for the home.
			Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
			Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(dataFolder));
			// A phone that has just been switched on: network and Bluetooth on, no beacon in range.
			CrossConnectivity.Current.IsConnected = true;
			CrossBluetoothLE.Current.State = BluetoothState.On;
			Air.Clear();
			var parts = locale.Split('.')[0].Replace('-', '_').Split('_');
			Java.Util.Locale.Default = new Java.Util.Locale(parts[0], parts.Length > 1 ? parts[1] : "");
		}

		public AlertArguments Alert => _alerts.FirstOrDefault();

		public Page VisiblePage => _screen.VisiblePage;

		/// <summary>Starts the app: the [Application] class, then the activity marked MainLauncher.</summary>
		public void Launch()
		{
			Looper.Prepare();
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _alerts.Add(alert));
			var head = typeof(UXDivers.Norvivo.Mirimex.MainActivity).Assembly;
			var appType = head.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
			var app = (Android.App.Application)Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
			app.OnCreate();
			var launcher = head.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			Console.WriteLine("[splash] " + launcher.GetCustomAttribute<ActivityAttribute>().Label);
			app.StartActivity(launcher);
			Settle();
		}

		/// <summary>Runs the main thread's work for the given time.</summary>
		public void Wait(double seconds)
		{
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds)
				RunOne(TimeSpan.FromSeconds(seconds) - clock.Elapsed);
		}

		/// <summary>Runs the main thread's work until it has been idle a while (at most 2.5 seconds).</summary>
		public void Settle()
		{
			var clock = Stopwatch.StartNew();
			var idle = Stopwatch.StartNew();
			while (idle.ElapsedMilliseconds < 900 && clock.ElapsedMilliseconds < 2500)
			{
				if (RunOne(TimeSpan.FromMilliseconds(50)))
					idle.Restart();
			}
		}

		bool RunOne(TimeSpan timeout)
		{
			var ran = Looper.RunOne(timeout < TimeSpan.Zero ? TimeSpan.Zero : timeout);
			_screen.Update();
			return ran;
		}

		public string Render() => _screen.Render(Alert);

		/// <summary>Runs one command; the answer is what the device shows or says.</summary>
		public string Execute(string line)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return Render();
			try
			{
				var said = Command(words[0], words.Skip(1).ToArray());
				Settle();
				return (said == null ? "" : said + "\n") + Render();
			}
			catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException)
			{
				return "? " + line + ": see `help`";
			}
		}

		string Command(string verb, string[] args)
		{
			switch (verb)
			{
				case "tap":
				case "slide":
				case "pull":
				case "tab":
					if (Alert != null)
						return "An alert is open: answer it first.";
					return _screen.Act(verb, int.Parse(args[0]), args.Skip(1).FirstOrDefault());
				case "answer":
					var alert = Alert;
					if (alert == null)
						return "No alert is open.";
					var text = string.Join(" ", args);
					if (!string.Equals(text, alert.Accept, StringComparison.OrdinalIgnoreCase) && !string.Equals(text, alert.Cancel, StringComparison.OrdinalIgnoreCase))
						return "The alert has no button " + text + ".";
					_alerts.Remove(alert);
					alert.SetResult(string.Equals(text, alert.Accept, StringComparison.OrdinalIgnoreCase));
					return null;
				case "back":
					return Back();
				case "pause":
					Activity.Current.CallOnPause();
					return "The app is in the background.";
				case "resume":
					Activity.Current.CallOnResume();
					return "The app is in the foreground.";
				case "wait":
					Wait(double.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture));
					return null;
				case "network":
					CrossConnectivity.Current.IsConnected = OnOff(args[0]);
					NetworkChanged?.Invoke(CrossConnectivity.Current.IsConnected);
					return "Network " + args[0] + ".";
				case "bluetooth":
					CrossBluetoothLE.Current.State = OnOff(args[0]) ? BluetoothState.On : BluetoothState.Off;
					return "Bluetooth " + args[0] + ".";
				case "beacon":
					if (args[0] == "clear")
					{
						Air.Clear();
						return "No beacon in range.";
					}
					Air.Put(args[0], int.Parse(args[1]), int.Parse(args[2]), double.Parse(args[3], System.Globalization.CultureInfo.InvariantCulture));
					return "Beacon " + args[1] + "/" + args[2] + " in range at " + args[3] + " m.";
				default:
					throw new FormatException();
			}
		}

		static bool OnOff(string word)
		{
			if (word != "on" && word != "off")
				throw new FormatException();
			return word == "on";
		}

		/// <summary>Android's back key: the top modal page, else the main page, gets it first.</summary>
		string Back()
		{
			if (Alert != null)
				return "An alert is open: answer it first.";
			var navigation = Xamarin.Forms.Application.Current.MainPage.Navigation;
			var modal = navigation.ModalStack.LastOrDefault();
			if (modal != null)
			{
				if (!modal.SendBackButtonPressed())
					navigation.PopModalAsync();
				return null;
			}
			if (!Xamarin.Forms.Application.Current.MainPage.SendBackButtonPressed())
				return "Back would leave the app; it stays open here.";
			return null;
		}

		public const string Help = @"Commands:
  tap N                 tap the thing numbered N (button, tappable view, list row)
  tab N                 select the tab numbered N
  slide N VALUE         move the slider numbered N to VALUE
  pull N                pull the list numbered N down to refresh it
  answer TEXT           press the alert's button TEXT
  back                  Android's back key
  pause | resume        the app goes to the background | comes back
  wait SECONDS          let time pass
  network on|off        the phone's network
  bluetooth on|off      the phone's Bluetooth radio
  beacon UUID MAJOR MINOR DISTANCE   a beacon in range (again: it moves)
  beacon clear          no beacon in range
  quit";
	}
}
