/*
 * Tests for rules kept outside the database: the beacon list, seeking in the audio player, and
 * which font file a label's renderer picks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using com.weltalio.art.ibeacon;
using Plugin.Settings;
using UXDivers.Norvivo.Mirimex;
using UXDivers.Norvivo.Mirimex.Dependency;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Mirimex.Tests
{
	public class RulesTests
	{
		[Fact]
		public void BeaconsAreOnePerMajorAndMinorNearestFirstAndDropOutAfterTheSetTime()
		{
			TestDevice.FreshStorage();
			// Beacons seen more than 5 seconds ago count as lost.
			CrossSettings.Current.AddOrUpdateValue("TimeSecMaxBeacon", 5);
			var now = DateTime.Now;
			// Minor 1 is 6 seconds old, past the limit, while minor 3 at 1 second is within it.
			ManagerBeacon.AddOrReplace(new ManagerBeacon.cust_beacons { UUID = "a", Major = 900, Minor = 1, Distance = 3, LastDetect = now.AddSeconds(-6) });
			ManagerBeacon.AddOrReplace(new ManagerBeacon.cust_beacons { UUID = "a", Major = 900, Minor = 2, Distance = 2, LastDetect = now });
			// Same Major and Minor as the line above but another UUID, so it replaces that entry.
			// Minor 2 then holds distance 1, which puts it first: 2 (1), 1 (3), 3 (4).
			ManagerBeacon.AddOrReplace(new ManagerBeacon.cust_beacons { UUID = "b", Major = 900, Minor = 2, Distance = 1, LastDetect = now });
			ManagerBeacon.AddOrReplace(new ManagerBeacon.cust_beacons { UUID = "a", Major = 900, Minor = 3, Distance = 4, LastDetect = now.AddSeconds(-1) });
			Func<int[]> minors = () => ManagerBeacon.GetAllBeacon().Where(b => b.Major == 900).Select(b => b.Minor).ToArray();
			Assert.Equal(new[] { 2, 1, 3 }, minors());
			// The lookup under UUID "a" returns the distance 1 stored by the replacing "b" entry.
			Assert.Equal(1, ManagerBeacon.GetDistanceFromBeacon("a", 900, 2));

			// Only minor 1 is over the limit, so it is the one removed and returned.
			Assert.Equal(new[] { 1 }, ManagerBeacon.RemovedNotDetect().Where(b => b.Major == 900).Select(b => b.Minor));
			Assert.Equal(new[] { 2, 3 }, minors());
		}

		[Fact]
		public void AudioPlayerSeeksOnlyFiveOrMorePointsAway()
		{
			TestDevice.Start();
			var player = DependencyService.Get<IAudioPlayer>();
			TimeSpan reported = TimeSpan.Zero;
			player.Init(Path.Combine(TestDevice.Content, "media", "audio_1.wav"));
			player.ChangedCurrentTime += (o, e) => reported = e.CurrentTime;
			Assert.Equal(95, player.TotalTime.TotalSeconds);
			player.Play();
			// Playback has just started, so a target of 4 is under five away and no seek happens.
			// The reported time stays within 0–2 s.
			player.GoTo(4);
			Thread.Sleep(1300);
			Assert.InRange(reported.TotalSeconds, 0, 2);
			// A target of 50 is far enough to seek, so the reported time lands at 47–50 s.
			player.GoTo(50);
			Thread.Sleep(1300);
			Assert.InRange(reported.TotalSeconds, 47, 50);
			player.Dispose();
		}

		[Fact]
		public void LabelsGetTheFontFileOfTheirFamilyOnlyForAnExactNameAndOneAttribute()
		{
			TestDevice.Start();
			// Builds the renderer registered for the label's type, attaches the label, and reads
			// the native control's typeface.
			Func<Label, string> typeface = label =>
			{
				dynamic renderer = Activator.CreateInstance(Registrar.Registered.GetHandlerTypeForObject(label));
				renderer.SetElement(label);
				return renderer.Control.Typeface;
			};
			// An exact family name with one attribute maps to its font file. A lower-case name, or
			// two attributes together, gives no typeface.
			Assert.Equal("Bodoni.ttf", typeface(new Label { FontFamily = "FontBodoni", FontAttributes = FontAttributes.Bold }));
			Assert.Null(typeface(new Label { FontFamily = "fontawesome" }));
			Assert.Null(typeface(new Label { FontFamily = "FontAwesome", FontAttributes = FontAttributes.Bold | FontAttributes.Italic }));

			// A LongLabel is mapped the same way.
			var longLabel = new LongLabel { FontFamily = "FontMinionProRegular" };
			Assert.Equal("minionproregular.otf", typeface(longLabel));
		}
	}
}
