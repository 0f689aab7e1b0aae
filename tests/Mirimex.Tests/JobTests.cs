using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using HockeyApp;
using Plugin.Settings;
using UXDivers.Norvivo.Mirimex;
using UXDivers.Norvivo.Mirimex.Managers;
using Xunit;

namespace Mirimex.Tests
{
	/// <summary>One test a job, each from the start of the app on the stand-in device.</summary>
	public class JobTests
	{
		/// <summary>
		/// Beacon UUID for the device's beacon command; the tests pair it with major 100 for works
		/// and with major 1, minor 1000 for the welcome beacon.
		/// </summary>
		const string Uuid = "F7826DA6-4FA2-4E98-8024-BC5B71E0860E";

		[Fact]
		public void StartShowsHomeInTheDeviceLanguageAndTracksTheOpening()
		{
			// Cleared so that the exact sequence checked below holds only the events of the
			// Italian start; the English start comes after that check.
			MetricsManager.Events.Clear();
			var italian = TestDevice.Start("it_IT").Render();
			Assert.Contains("==================== Home", italian);
			Assert.Contains("i Tesori Nascosti", italian);
			Assert.Contains("Piazza del Duomo, Pietrasanta", italian);
			Assert.Contains("La Basilica", italian);
			Assert.Contains("( Audioguida )", italian);
			Assert.Contains("www.examplesite.example", italian);
			Assert.Equal(new[] { "Open_App_Android", "Viewed_Home" }, MetricsManager.Events);

			var english = TestDevice.Start("en_US").Render();
			Assert.Contains("The Basilica", english);
			Assert.Contains("( Audio guide )", english);

			// The app's types start once a process, so a phone in Persian gets a process of its own.
			var persian = Process.Start(new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "StandInDevice.dll"), "--locale", "fa_IR", "--data", Directory.CreateTempSubdirectory("device").FullName, "--content-server", TestDevice.Content }) { RedirectStandardInput = true, RedirectStandardOutput = true });
			persian.StandardInput.WriteLine("quit");
			Assert.Contains("==================== Home", persian.StandardOutput.ReadToEnd());
		}

		[Fact]
		public void UpdateCheckSavesTheSettingsAndANewVersionMarksTheLanguageToDownloadAgain()
		{
			var phone = TestDevice.Start();
			// The default 5 is returned only when the key is absent, so expecting 10 shows that
			// the start saved TimeSecMaxBeacon.
			Assert.Equal(10, CrossSettings.Current.GetValueOrDefault("TimeSecMaxBeacon", 5));
			var db = new ManagerDB();
			// Marks tour 1 as downloaded directly in the database, so the new version's reset to
			// Scaricato false with VersionUp 2 can be seen.
			db.SetScaricatoPercorso(1);
			Assert.True(db.GetAllPercorsi().Single(p => p.Id == 1).Scaricato);

			phone.PublishItalianVersion2();
			var italian = db.GetAllPercorsi().Single(p => p.Id == 1);
			Assert.False(italian.Scaricato);
			Assert.Equal(2, italian.VersionUp);
		}

		[Fact]
		public void LaBasilicaOpensOverHomeAndItsCloseImageReturns()
		{
			var phone = TestDevice.Start();
			var basilica = phone.Tap("The Basilica");
			Assert.Contains("The town of artists", basilica);
			// Render writes "(full screen)" in place of the titles whenever a page is on the modal
			// stack, so this shows the Basilica page opened modally.
			Assert.Contains("(full screen)", basilica);
			Assert.Contains("==================== Home", phone.Tap("bottonechiudi.png"));
		}

		[Fact]
		public void WebLinksShowTheirPageWhileLoadingAndTheAlertOffline()
		{
			var phone = TestDevice.Start();
			var loading = phone.Tap("www.examplesite.example");
			Assert.Contains("Home > Example Site", loading);
			Assert.Contains("<web page http://www.examplesite.example/>", loading);
			Assert.Contains("Please wait a few seconds...", loading);
			// 3.5 seconds on the main thread lets the waiting message go; back then pops the web
			// page before the video link is tried.
			phone.Wait(3.5);
			Assert.DoesNotContain("Please wait", phone.Render());
			phone.Execute("back");
			Assert.Contains("<web page http://videos.example/clips/index.html>", phone.Tap("Intro"));
			phone.Tap("bottonechiudi.png");

			phone.Execute("network off");
			// "f09a" is how Render writes a FontAwesome label: the hex code of each character.
			var offline = phone.Tap("f09a");
			Assert.Contains("ALERT: No connection", offline);
			Assert.DoesNotContain("Facebook", offline);
		}

		[Fact]
		public void AudioGuideListsTheToursAfterFetchingTheSettingsAndAlertsOfflineWithNothingSaved()
		{
			var offline = TestDevice.Start();
			offline.Execute("network off");
			// With settingsOnlineInit false and the network off, tapping Audio guide must give the
			// No connection alert instead of the list.
			CrossSettings.Current.AddOrUpdateValue("settingsOnlineInit", false);
			Assert.Contains("ALERT: No connection", offline.Tap("( Audio guide )"));

			var phone = TestDevice.Start();
			CrossSettings.Current.AddOrUpdateValue("settingsOnlineInit", false);
			phone.Tap("( Audio guide )");
			phone.WaitUntil(() => phone.Render().Contains("Home > Audio guide"), 10);
			var list = phone.Render();
			Assert.Contains("Home > Audio guide", list);
			// Render numbers a tappable list row as "[n] row:", so the regex needs a numbered row
			// under the To download header, with Italian before English.
			Assert.Matches(@"To download\s+\[\d+\] row:[\s\S]*Italian[\s\S]*English", list);
			Assert.DoesNotContain("Downloaded", list);

			phone.Execute("back");
			// With quiconart.db deleted, tapping Audio guide must still reach the list.
			File.Delete(Path.Combine(CommonFunction.PathApp, "quiconart.db"));
			Assert.Contains("Home > Audio guide", phone.Tap("( Audio guide )"));
		}

		[Fact]
		public void TutorialOpensFromTheTourListAndContinueCloses()
		{
			var phone = TestDevice.Start();
			phone.Tap("( Audio guide )");
			var tutorial = phone.Tap("<icon f1eb>");
			Assert.Contains("Free Wi-Fi", tutorial);
			Assert.Contains("Home > Audio guide", phone.Tap("( Continue )"));
		}

		[Fact]
		public void DownloadShowsProgressThenOpensTheToursContentsAndCancelOrAFailureLeaveItToDownload()
		{
			var phone = TestDevice.Start();
			phone.Tap("( Audio guide )");
			phone.Tap("Italian");
			// [1-9]\d? matches 1 to 99 percent, so the wait ends only once the download is under
			// way and not yet at 100.
			phone.WaitUntil(() => System.Text.RegularExpressions.Regex.IsMatch(phone.Render(), @"progress [1-9]\d?%"), 10);
			var page = phone.Render();
			Assert.Contains("Downloading", page);
			Assert.Matches(@"progress [1-9]\d?%", page);
			Assert.Contains("ALERT: Stop download", phone.Tap("( Cancel )"));
			phone.Execute("answer Yes");
			phone.Wait(6);
			Assert.Matches(@"To download[\s\S]*Italian", phone.Render());
			Assert.DoesNotContain("Downloaded", phone.Render());

			phone.Tap("Italian");
			// Cutting the network during the download must bring back the list with nothing marked
			// Downloaded.
			phone.Execute("network off");
			Assert.Contains("Home > Audio guide", phone.Render());
			Assert.DoesNotContain("Downloaded", phone.Render());
			phone.Execute("network on");

			// Up to 200 steps of 0.05 seconds each: at least 10 seconds of waiting until the tab
			// All is selected, which Render marks as *All*.
			double highest = 0;
			phone.Tap("Italian");
			for (var i = 0; i < 200 && !phone.Render().Contains("*All*"); i++)
			{
				phone.Wait(0.05);
				var bar = (phone.VisiblePage as DownloadPage)?.FindByName("prgAvanzamento") as Xamarin.Forms.ProgressBar;
				if (phone.Render().Contains("Downloading"))
					highest = Math.Max(highest, bar?.Progress ?? 0);
			}
			// Recording the bar's largest value while Downloading is shown proves it passed
			// halfway on that page without reaching 1.
			Assert.InRange(highest, 0.5, 0.95);
			Assert.Contains("Madonna col Bambino", phone.Render());
			phone.Execute("back");
			Assert.Matches(@"Downloaded\s+\[\d+\] row:[\s\S]*Italian[\s\S]*To download[\s\S]*English", phone.Render());

			// A new version that can't be written to storage: the installed tour stays, still to download.
			phone.PublishItalianVersion2();
			// A directory with the zip's name makes writing the downloaded zip fail.
			var zip = Path.Combine(CommonFunction.PathApp, "download", "perc_1_IT.zip");
			File.Delete(zip);
			Directory.CreateDirectory(zip);
			phone.Execute("back");
			phone.Tap("( Audio guide )");
			phone.Tap("Italian");
			phone.WaitUntil(() => !phone.Render().Contains("(full screen)"), 15);
			Assert.Matches(@"To download[\s\S]*Italian", phone.Render());
			// After the failure, the installed tour's database must still be on disk.
			Assert.True(File.Exists(Path.Combine(CommonFunction.PathApp, "percorsi", "perc_1_IT", "percorsoart.db")));
		}

		[Fact]
		public void AllWorksListsTheToursWorksByCodeWithPhotoAndIcon()
		{
			var phone = TestDevice.Start();
			phone.Tap("( Audio guide )");
			var works = phone.Download("English");
			// Code 12 after code 3 requires numeric order, since in text order "12" would come
			// before "2".
			Assert.Matches(@"foto_101.png>\s+Madonna and Child\s+1\s+<icon f025>[\s\S]*The pulpit\s+2[\s\S]*foto_104.png>\s+Crucifix\s+3\s+<icon f05a>[\s\S]*Baptismal font\s+12", works);
		}

		[Fact]
		public void SearchBuildsUpToFourDigitsAndOkOpensTheMatchingWork()
		{
			var phone = TestDevice.Start();
			phone.Tap("( Audio guide )");
			phone.Download("English");
			phone.Tap("bottonelente.png");
			// Five digits give 1345, so only four are kept, and OK stays disabled; three deletes
			// leave 1, which opens Madonna and Child.
			foreach (var digit in new[] { "( 1 )", "( 3 )", "( 4 )", "( 5 )", "( 6 )" })
				phone.Tap(digit);
			var pad = phone.Render();
			Assert.Contains("\n1345\n", pad);
			Assert.Contains("( OK ) disabled", pad);
			phone.Tap("( Delete )");
			phone.Tap("( Delete )");
			phone.Tap("( Delete )");
			Assert.DoesNotContain("( OK ) disabled", phone.Render());
			var detail = phone.Tap("( OK )");
			// The detail page has no title, so Render writes "(untitled)".
			Assert.Contains("Works > (untitled)", detail);
			Assert.Contains("Madonna and Child", detail);
		}

		[Fact]
		public void NearYouAsksForBluetoothThenListsTheBeaconsWorksNearestFirstUntilTheyAreGone()
		{
			var phone = TestDevice.Start();
			phone.Tap("( Audio guide )");
			phone.Download("English");
			phone.Execute("bluetooth off");
			var layer = phone.Tap("Near you", "tab");
			Assert.Contains("Turn on Bluetooth to see the works near you", layer);
			phone.Tap("( Turn on )");
			phone.Wait(11);
			Assert.Contains("Walk up to a work", phone.Render());

			// Two beacons, at 2.5 m and at 0.8 m; the listed works must follow the regex's order
			// and leave out The pulpit.
			phone.Execute("beacon " + Uuid + " 100 3 2.5");
			phone.Execute("beacon " + Uuid + " 100 1 0.8");
			phone.Wait(1);
			var near = phone.Tap("bottonerefresh.png");
			Assert.Matches(@"Madonna and Child, the face\s+1\s+<icon f025>[\s\S]*Crucifix[\s\S]*Baptismal font", near);
			Assert.DoesNotContain("The pulpit", near);

			// TimeSecMaxBeacon lowered to 1, so the 2-second waits outlast it once the beacons are
			// cleared.
			CrossSettings.Current.AddOrUpdateValue("TimeSecMaxBeacon", 1);
			phone.Execute("beacon clear");
			phone.Wait(2);
			phone.Tap("list (pull to refresh)", "pull");
			phone.Wait(2);
			Assert.Contains("Walk up to a work", phone.Render());
		}

		[Fact]
		public void DetailShowsTheWorkItsGalleryAndPlaysItsAudio()
		{
			var phone = TestDevice.Start();
			phone.Tap("( Audio guide )");
			phone.Download("English");
			var detail = phone.Tap("Madonna and Child");
			Assert.Contains("Related works", detail);
			Assert.Contains("Marble, 15th century", detail);
			Assert.Contains("01:35", detail);
			Assert.Contains("pause.png", detail);

			var other = phone.Tap("foto_102.png, faded");
			Assert.Contains("Madonna and Child, the face", other);
			Assert.Contains("foto_101.png, faded", other);

			// A raw command: slider number 5 depends on the numbering of the last Render.
			phone.Execute("slide 5 50");
			Assert.Matches("00:4[7-9]", phone.Render());
			// Sleep lets real time pass without running the main thread; the Wait that follows
			// runs it.
			Thread.Sleep(1100);
			phone.Execute("slide 5 10");
			phone.Wait(1.1);
			Assert.Matches("00:(09|1[0-3])", phone.Render());
			Assert.Contains("play.png", phone.Tap("pause.png"));

			Assert.Contains("(full screen)", phone.Tap("foto_102.png>"));
			Assert.Contains("Related works", phone.Tap("foto_102.png>"));

			// The same player the app gets through DependencyService, so its IsPlaying shows that
			// back stops the audio.
			var audio = Xamarin.Forms.DependencyService.Get<UXDivers.Norvivo.Mirimex.Dependency.IAudioPlayer>();
			phone.Tap("play.png");
			Assert.True(audio.IsPlaying);
			phone.Execute("back");
			Assert.False(audio.IsPlaying);

			// With the audio file deleted, the detail must still open.
			File.Delete(Path.Combine(CommonFunction.PathApp, "percorsi", "perc_1_EN", "audio_1.wav"));
			Assert.Contains("Marble, 15th century", phone.Tap("Madonna and Child"));
		}

		[Fact]
		public void WelcomeBeaconPostsTheWelcomeNotificationOnceIn24Hours()
		{
			var phone = TestDevice.Start();
			// Posted is cleared under its lock, so the check below sees only this entry's
			// notification.
			lock (NotificationManager.Posted)
				NotificationManager.Posted.Clear();
			phone.Execute("beacon " + Uuid + " 1 1000 1");
			phone.Wait(1.5);
			Assert.Equal("Welcome! Open the app to start your visit.", NotificationManager.Posted[1].Text);

			NotificationManager.Posted.Clear();
			phone.Execute("beacon clear");
			phone.Wait(1.5);
			phone.Execute("beacon " + Uuid + " 1 1000 1");
			phone.Wait(1.5);
			Assert.Empty(NotificationManager.Posted);

			// Moving tsEnterMuseo 25 hours back puts the last entry past 24 hours, so the next
			// entry posts the notification again.
			CrossSettings.Current.AddOrUpdateValue("tsEnterMuseo", DateTime.Now.AddHours(-25).Ticks);
			phone.Execute("beacon clear");
			phone.Wait(1.5);
			phone.Execute("beacon " + Uuid + " 1 1000 1");
			phone.Wait(1.5);
			Assert.Single(NotificationManager.Posted);
			// Clearing the beacon leaves none in range for the next test on this device.
			phone.Execute("beacon clear");
		}
	}
}
