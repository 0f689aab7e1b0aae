using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Settings;

using UXDivers.Norvivo.Mirimex.Dependency;
using Xamarin.Forms;
using HockeyApp;
using SQLite;

namespace UXDivers.Norvivo.Mirimex.Managers
{
	public class ManagerPercorsi
	{

		/// <summary>
		/// The tour and its two languages are fixed in code; IdLingua must match tbl_percorsi.Id.
		/// </summary>
		public Percorso GetPercorso()
		{

			var percorso= new Percorso { 
				IdPercorso = 1, 
				Titolo = UXDivers.Norvivo.Mirimex.Resources.AppResources.strNomeMostra,
				Descrizione = ""
			};
			percorso.ListLingue = new List<LinguaPercorso>
				{
					new LinguaPercorso {
						IdPercorso = 1,
						IdLingua = 1,
						ImageBandiera = "itaflag.png",
						Codice = "IT",
						Titolo = UXDivers.Norvivo.Mirimex.Resources.AppResources.strItaliano,
						TitoloOpera= UXDivers.Norvivo.Mirimex.Resources.AppResources.strNomeMostra
						},
					new LinguaPercorso {
						IdPercorso = 1,
						IdLingua = 2,
						ImageBandiera = "engflag.png",
						Codice = "EN",
						Titolo = UXDivers.Norvivo.Mirimex.Resources.AppResources.strInglese,
						TitoloOpera = UXDivers.Norvivo.Mirimex.Resources.AppResources.strNomeMostra
					}
				};

			return percorso;
		}

		/// <summary>
		/// Gets the percorsi scaricati.
		/// </summary>
		/// <returns>The percorsi scaricati.</returns>
		public Percorso GetPercorsiScaricati()
		{

			//Mi prendo il Percorso intero
			var percorso= GetPercorso();
			// A second copy is built so clearing its language list leaves the full list intact for
			// lookups.
			var percorsoScaricati= GetPercorso();
			//No lingue
			percorsoScaricati.ListLingue.Clear();
			var mngDB= new ManagerDB ();
			//Mi prendo la Lingua scaricata, gli metto i dati corretti e ricostruisco il percorso con solo i scaricati
			foreach (var itm in mngDB.GetAllPercorsi()) {
				if (itm.Scaricato) {
					var selectTrov = percorso.ListLingue.Where (p => p.IdLingua == itm.Id);
					if (selectTrov.Count () > 0) {
						selectTrov.First ().Dimension = "";
						selectTrov.First ().IsScaricato = true;
						selectTrov.First ().ColorExBoxFooter = "#117c62";
						percorsoScaricati.ListLingue.Add (selectTrov.First ());
					}
				}
			}

			return percorsoScaricati;
		}




		/// <summary>
		/// Gets the percorsi da scaricare.
		/// </summary>
		/// <returns>The percorsi da scaricare.</returns>
		public Percorso GetPercorsiDaScaricare()
		{
			//Mi prendo il Percorso intero
			var percorso= GetPercorso();
			var percorsoScaricare= GetPercorso();
			//Tolgo Lingue
			percorsoScaricare.ListLingue.Clear();
			var mngDB= new ManagerDB ();
			var ListDB= mngDB.GetAllPercorsi ();

			//Mi prendo la Lingua da Scaricare, gli metto i dati corretti e ricostruisco il percorso con solo quelli da scaricare
			foreach (LinguaPercorso itm in percorso.ListLingue) {
				var selectTrov = ListDB.Where (p => p.Id == itm.IdLingua);
				if (selectTrov.Count () > 0) {
					//Esiste a DB. Mi prendo solo quelle scaricate e che il VersionUp sia uguale del tag Version
					if (selectTrov.First ().VersionUp > -1 && selectTrov.First().Scaricato==false) {
						itm.Dimension = selectTrov.First ().Dim;
						itm.IsDaScaricare = true;
						itm.ColorExBoxFooter = "#7d1035";
						percorsoScaricare.ListLingue.Add (itm);
					}
				} else {
					//Non Esiste a DB: no row, so no version to offer until the settings write it
					if (selectTrov.FirstOrDefault()?.VersionUp > -1) {
						itm.Dimension = selectTrov.First ().Dim;
						itm.ColorExBoxFooter = "#7d1035";
						itm.IsDaScaricare = true;
						percorsoScaricare.ListLingue.Add (itm);
					}
				}
			}

			return percorsoScaricare;
		}




		/// <summary>
		/// Records that the online settings were fetched at least once.
		/// </summary>
		public void InitSettingOnline()
		{
			//Metto flag che mi prendo settings dal nuvola da Top Bar
			Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("settingsOnlineInit", true);
		}
		public bool GetInitSettingsOnline()
		{
			return Plugin.Settings.CrossSettings.Current.GetValueOrDefault("settingsOnlineInit", false);
		}

		/// <summary>
		/// Check update at startup App
		/// </summary>
		public async void RefreshCheckUpdate()
		{

			var settings= await DependencyService.Get<IManagerCheckUpdate> ().GetCheckUpdate();
			if (settings != null) {
				Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("TimeSecMaxBeacon", settings.TimeSecMaxBeacon);


				//Salvo il DB Online
				var mngDB = new ManagerDB ();
				mngDB.SetRefreshUpdatePercorso (settings);

				InitSettingOnline();

			}

		}

	}

	public class settings_parcorsi
	{
		public long VersionLangIT { get; set; }
		public long VersionLangEN { get; set; }
		/// <summary>
		/// The DC values are never read by the database code.
		/// </summary>
		public long VersionLangDC { get; set; }
		public string DimLangIT { get; set; }
		public string DimLangEN { get; set; }
		public string DimLangDC { get; set; }
		public int TimeSecMaxBeacon { get; set; }
	}
}
