using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mirimex.Tests
{
	/// <summary>Starts the app on the stand-in device, with one content server for the whole run over a
	/// copy of the sample data, as start.sh does.</summary>
	static class TestDevice
	{
		public static readonly string Root = FindRoot();
		public static readonly string Content = Path.Combine(Directory.CreateTempSubdirectory("content").FullName, "data");
		public static readonly ContentServer Server;

		static TestDevice()
		{
			CopyFolder(Path.Combine(Root, "stubs", "ContentServer", "data"), Content);
			Server = new ContentServer(Content);
			Server.Start();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Port);
		}

		public static Phone Start(string locale = "en_US", string dataFolder = null)
		{
			Server.Reachable = true;
			var phone = new Phone(locale, dataFolder ?? Directory.CreateTempSubdirectory("device").FullName);
			phone.NetworkChanged += on => Server.Reachable = on;
			phone.Launch();
			// The start's update check has saved the published settings.
			phone.WaitUntil(() => Plugin.Settings.CrossSettings.Current.GetValueOrDefault("settingsOnlineInit", false), 10);
			return phone;
		}

		/// <summary>A new, empty data folder for the app, without starting it.</summary>
		public static string FreshStorage()
		{
			var home = Directory.CreateTempSubdirectory("device").FullName;
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", home);
			return UXDivers.Norvivo.Mirimex.CommonFunction.PathApp = Path.Combine(home, "Documents");
		}

		/// <summary>Makes the sample tour language's percorsoart.db where the app keeps it.</summary>
		public static void InstallSampleTour(string lang)
		{
			var db = Path.Combine(UXDivers.Norvivo.Mirimex.CommonFunction.PathApp, "percorsi", "perc_1_" + lang, "percorsoart.db");
			Directory.CreateDirectory(Path.GetDirectoryName(db));
			ContentServer.CreateDatabase(Path.Combine(Content, "perc_1_" + lang, "percorsoart.sql"), db).Dispose();
		}

		/// <summary>Taps the numbered thing that shows the text (itself, or the tappable row around it).</summary>
		public static string Tap(this Phone phone, string text, string verb = "tap")
		{
			var lines = phone.Render().Split('\n');
			var at = Array.FindIndex(lines, l => l.Contains(text));
			Assert.True(at >= 0, "not on screen: " + text + "\n" + phone.Render());
			var indent = lines[at].Length - lines[at].TrimStart().Length;
			var before = Regex.Matches(lines[at].Substring(0, lines[at].IndexOf(text)), @"\[(\d+)\]");
			if (before.Count > 0)
				return phone.Execute(verb + " " + before[before.Count - 1].Groups[1].Value);
			for (var i = at - 1; i >= 0; i--)
			{
				var number = Regex.Match(lines[i], @"^\s*\[(\d+)\]");
				if (number.Success && lines[i].Length - lines[i].TrimStart().Length < indent)
					return phone.Execute(verb + " " + number.Groups[1].Value);
			}
			throw new InvalidOperationException("nothing to tap around " + text);
		}

		/// <summary>The content server publishes Italian version 2 while the app is in the background, so
		/// the update check on resume sees it; the published settings are then put back.</summary>
		public static void PublishItalianVersion2(this Phone phone)
		{
			var settings = Path.Combine(Content, "settings_parcorsi.txt");
			var published = File.ReadAllText(settings);
			try
			{
				File.WriteAllText(settings, published.Replace("\"VersionLangIT\": 1", "\"VersionLangIT\": 2"));
				phone.Execute("pause");
				phone.Execute("resume");
				phone.WaitUntil(() => new UXDivers.Norvivo.Mirimex.Managers.ManagerDB().GetAllPercorsi().Single(p => p.Id == 1).VersionUp == 2, 10);
			}
			finally
			{
				File.WriteAllText(settings, published);
			}
		}

		/// <summary>Downloads a tour language from the tour list and waits for its contents.</summary>
		public static string Download(this Phone phone, string language)
		{
			phone.Tap(language);
			phone.WaitUntil(() => phone.Render().Contains("*All*"), 15);
			return phone.Render();
		}

		/// <summary>Runs the app until the condition holds, for at most the given seconds.</summary>
		public static void WaitUntil(this Phone phone, Func<bool> done, double seconds)
		{
			for (var waited = 0.0; waited < seconds && !done(); waited += 0.25)
				phone.Wait(0.25);
		}

		static string FindRoot()
		{
			var dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Mirimex.slnx")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}

		public static void CopyFolder(string from, string to)
		{
			foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				var target = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
			}
		}
	}
}
