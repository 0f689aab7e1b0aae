using System;
using System.IO;
using System.Linq;
using UXDivers.Norvivo.Mirimex;
using UXDivers.Norvivo.Mirimex.Managers;
using Xunit;

namespace Mirimex.Tests
{
	public class ManagerDBTests
	{
		public ManagerDBTests()
		{
			CommonFunction.PathApp = Directory.CreateTempSubdirectory("mirimex").FullName;
		}

		[Fact]
		public void RefreshUpdateMakesTwoRowsThenMarksAChangedVersionToDownloadAgain()
		{
			var db = new ManagerDB();
			db.SetRefreshUpdatePercorso(new settings_parcorsi { VersionLangIT = 1, VersionLangEN = 1, DimLangIT = "10 MB", DimLangEN = "9 MB" });
			Assert.Equal(new[] { 1, 2 }, db.GetAllPercorsi().Select(p => p.Id).OrderBy(i => i));

			db.SetScaricatoPercorso(1);
			db.SetScaricatoPercorso(2);
			db.SetRefreshUpdatePercorso(new settings_parcorsi { VersionLangIT = 2, VersionLangEN = 1, DimLangIT = "11 MB", DimLangEN = "9 MB" });

			var rows = db.GetAllPercorsi().ToDictionary(p => p.Id);
			Assert.False(rows[1].Scaricato);
			Assert.Equal(2, rows[1].VersionUp);
			Assert.Equal("11 MB", rows[1].Dim);
			Assert.True(rows[2].Scaricato);
		}
	}
}
