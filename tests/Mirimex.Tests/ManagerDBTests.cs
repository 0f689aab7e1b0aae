/*
 * Tests for ManagerDB that check how tour rows are created and refreshed from the published
 * settings, how PercorsiViewModel groups them, and how works are found by code, by beacon and as a
 * detail. The first two tests work on an empty data folder. The others first put the sample
 * Italian tour database where the app keeps it, then read it through ManagerDB(1, "IT").
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.weltalio.art.ibeacon;
using UXDivers.Norvivo.Mirimex;
using UXDivers.Norvivo.Mirimex.Managers;
using Xunit;

namespace Mirimex.Tests
{
	public class ManagerDBTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from its own empty data
		/// folder.
		/// </summary>
		public ManagerDBTests()
		{
			TestDevice.FreshStorage();
		}

		[Fact]
		public void RefreshUpdateMakesTwoRowsThenMarksAChangedVersionToDownloadAgain()
		{
			var db = new ManagerDB();
			// The first refresh makes one row per language. Later assertions show that row 1
			// carries the Italian values and row 2 the English ones.
			db.SetRefreshUpdatePercorso(new settings_parcorsi { VersionLangIT = 1, VersionLangEN = 1, DimLangIT = "10 MB", DimLangEN = "9 MB" });
			Assert.Equal(new[] { 1, 2 }, db.GetAllPercorsi().Select(p => p.Id).OrderBy(i => i));

			db.SetScaricatoPercorso(1);
			db.SetScaricatoPercorso(2);
			// Marking a row downloaded stores its published version, 1 here, as Version.
			Assert.All(db.GetAllPercorsi(), p => Assert.Equal(1, p.Version));
			// Only the Italian version rises, from 1 to 2. So only row 1 loses its downloaded flag
			// and takes the new VersionUp and size, while row 2 keeps its flag.
			db.SetRefreshUpdatePercorso(new settings_parcorsi { VersionLangIT = 2, VersionLangEN = 1, DimLangIT = "11 MB", DimLangEN = "9 MB" });

			var rows = db.GetAllPercorsi().ToDictionary(p => p.Id);
			Assert.False(rows[1].Scaricato);
			Assert.Equal(2, rows[1].VersionUp);
			Assert.Equal("11 MB", rows[1].Dim);
			Assert.True(rows[2].Scaricato);
		}

		[Fact]
		public void ToursAreGroupedDownloadedAndToDownloadFromTheTable()
		{
			var db = new ManagerDB();
			db.SetRefreshUpdatePercorso(new settings_parcorsi { VersionLangIT = 1, VersionLangEN = 1, DimLangIT = "10 MB", DimLangEN = "9 MB" });
			// Only the English row is downloaded. The Italian one stays to download.
			db.SetScaricatoPercorso(2);

			// English comes first and shows as downloaded. Italian follows, to download, with its
			// 10 MB size.
			var groups = new PercorsiViewModel().PercorsiList;
			Assert.Equal(2, groups.Count);
			Assert.Equal("EN", groups[0].Single().Codice);
			Assert.True(groups[0].Single().IsScaricato);
			Assert.Equal("IT", groups[1].Single().Codice);
			Assert.True(groups[1].Single().IsDaScaricare);
			Assert.Equal("10 MB", groups[1].Single().Dimension);
		}

		[Fact]
		public void WorksByCodeListAllForABlankCodeAndNothingForAWordThatIsNoNumber()
		{
			TestDevice.InstallSampleTour("IT");
			var db = new ManagerDB(1, "IT");
			// A blank code lists every work in code order, with two works sharing code 1. "12"
			// finds only work 105, and a non-numeric word finds nothing.
			Assert.Equal(new long[] { 1, 1, 2, 3, 12 }, db.GetAllContentDetail(" ").Select(c => c.Codice));
			Assert.Equal(new long[] { 105 }, db.GetAllContentDetail("12").Select(c => c.IdContent));
			Assert.Empty(db.GetAllContentDetail("uno"));
		}

		[Fact]
		public void WorksOfBeaconsFollowTheirLinksAndShowAudioWhenAWorkOfTheSameCodeHasIt()
		{
			TestDevice.InstallSampleTour("IT");
			// Major 7, Minor 7 matches no work, since only three works come back for the two
			// linked beacons.
			var beacons = new List<ManagerBeacon.cust_beacons>
			{
				new ManagerBeacon.cust_beacons { Major = 100, Minor = 1 },
				new ManagerBeacon.cust_beacons { Major = 100, Minor = 3 },
				new ManagerBeacon.cust_beacons { Major = 7, Minor = 7 },
			};
			var works = new ManagerDB(1, "IT").GetAllContentDetail(beacons);
			Assert.Equal(new long[] { 102, 104, 105 }, works.Select(c => c.IdContent));
			// The first work gets a different icon glyph from the other two. Its photo path lies
			// inside the tour's perc_1_IT folder.
			Assert.Equal(new[] { "\uF025", "\uF05A", "\uF05A" }, works.Select(c => c.IcoTipoContent));
			Assert.EndsWith(Path.Combine("perc_1_IT", "foto_102.png"), works[0].FirstFoto.PathFile);
		}

		[Fact]
		public void DetailTakesTheAudioOfItsCodeAndListsItsSiblingsWithItselfSelected()
		{
			TestDevice.InstallSampleTour("IT");
			// Work 102 takes audio_1.wav through its code and has no visible details. Its sibling
			// list is 101 and 102 in that order, with only 102 selected.
			var detail = new ManagerDB(1, "IT").GetContentDetail(new Content { IdContent = 102 });
			Assert.Equal("audio_1.wav", detail.ListAudio.Single().Titolo);
			Assert.False(detail.IsVisibleDettagli);
			Assert.Equal(new long[] { 101, 102 }, detail.SubContent.Select(c => c.IdContent));
			Assert.Equal(new[] { false, true }, detail.SubContent.Select(c => c.IsSelectedOpera));

			// The tour database is changed directly, clearing the SubTitle of work 101, before a
			// new ManagerDB reads it again.
			using (var db = new SQLite.SQLiteConnection(Path.Combine(CommonFunction.PathApp, "percorsi", "perc_1_IT", "percorsoart.db")))
				db.Execute("UPDATE tbl_content_detail SET SubTitle = NULL WHERE IdContent = 101");
			Assert.False(new ManagerDB(1, "IT").GetContentDetail(new Content { IdContent = 101 }).IsVisibleDettagli);
		}
	}
}
