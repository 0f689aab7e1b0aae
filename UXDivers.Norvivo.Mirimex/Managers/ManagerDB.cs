/*
 * Reads and updates two SQLite databases through sqlite-net. The parameterless constructor points
 * at the app-wide quiconart.db, whose tbl_percorsi rows track per-language route versions; the
 * two-argument constructor points at one route's percorsoart.db, whose content, multimedia, beacon
 * and link tables become the Content objects shown to the user. SetRefreshUpdatePercorso records
 * versions announced by the update settings, SetScaricatoPercorso marks a language downloaded, and
 * GetAllPercorsi reads the result back. The content queries resolve beacons or a numeric code to
 * content rows, attach photo and audio paths under the route folder, and mark codes that have
 * audio. Every public method catches all exceptions and answers with false, an empty list or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.IO;

namespace UXDivers.Norvivo.Mirimex.Managers
{
	public class ManagerDB
	{
		/// <summary>
		/// These three keep their defaults (0, null, "IT") unless the two-argument constructor
		/// runs; namePercDir is the route folder name used in every media path.
		/// </summary>
		long _idPercorso=0;
		string namePercDir;
		string _lang = "IT"; 

		string _pathDb="";
		/// <summary>
		/// Targets the app-wide database for tbl_percorsi; it leaves namePercDir null, which the
		/// content methods rely on for their media paths.
		/// </summary>
		public ManagerDB ()
		{
			_pathDb = Path.Combine (CommonFunction.PathApp, "quiconart.db");
		}
		/// <summary>
		/// Any failure gives an empty list, so callers cannot tell an error from a database with no
		/// rows.
		/// </summary>
		public List<tbl_percorsi> GetAllPercorsi ()
		{

			try{
				// Every method opens its own connection and closes it before returning, on an
				// error too (using); CreateTable makes an empty or missing database answer with no
				// rows instead of failing.
				using var conn = new SQLiteConnection (_pathDb, true);
				conn.CreateTable<tbl_percorsi> ();

				List<tbl_percorsi> lisPercorsi = conn.Table<tbl_percorsi>().ToList();

				conn.Close ();

				return lisPercorsi ;
			}catch(Exception){
				return new List<tbl_percorsi>();
			}
		}

		/// <summary>
		/// Marks the row whose Id equals idlingua as downloaded by promoting the pending VersionUp
		/// to Version; e.g. Version 3 and VersionUp 4 become Version 4 with Scaricato true. A
		/// missing row changes nothing and still returns true; only an exception returns false.
		/// </summary>
		public bool SetScaricatoPercorso (int idlingua)
		{

			try{
				using var conn = new SQLiteConnection (_pathDb, true);

				conn.CreateTable<tbl_percorsi> ();

				var Itm = conn.Table<tbl_percorsi> ().Where (p => p.Id == idlingua).FirstOrDefault ();
				if (Itm != null) {
					//Item OK insert
					Itm.Version = Itm.VersionUp;
					Itm.Scaricato = true;
					conn.InsertOrReplace (Itm);
				}

				conn.Close();
				return true;
			}catch(Exception){
				return false;
			}
		}



		/// <summary>
		/// Merges the announced versions into tbl_percorsi; Id 1 is paired with the IT values and
		/// Id 2 with the EN values.
		/// </summary>
		public bool SetRefreshUpdatePercorso (settings_parcorsi settings)
		{
			try{
				using var conn = new SQLiteConnection (_pathDb, true);

				conn.CreateTable<tbl_percorsi> ();

				List<tbl_percorsi> listAllPercorsi = new List<tbl_percorsi>();
				List<tbl_percorsi> lisPercorsi = conn.Table<tbl_percorsi> ().ToList ();

				// With exactly two rows, a row is touched only when the announced version differs
				// from both Version and VersionUp; e.g. Version 3, VersionUp 3, announced 4 gives
				// VersionUp 4 and Scaricato false, and a second call with 4 skips the row.
				if (lisPercorsi.Count == 2) {
					//Aggiorno Value VersionUp
					foreach (var itm in lisPercorsi) {
						if (itm.Id == 1 && itm.Version != settings.VersionLangIT && itm.VersionUp != settings.VersionLangIT) {
							itm.VersionUp = settings.VersionLangIT;
							itm.Scaricato = false;
							itm.Dim = settings.DimLangIT;
							listAllPercorsi.Add (itm);
						}
						if (itm.Id == 2 && itm.Version != settings.VersionLangEN && itm.VersionUp != settings.VersionLangEN) {
							itm.VersionUp = settings.VersionLangEN;
							itm.Scaricato = false;
							itm.Dim = settings.DimLangEN;
							listAllPercorsi.Add (itm);
						}
							
					}
				} else {
					//Inserisco i 2 record
					listAllPercorsi.Add (new tbl_percorsi {    
						Dim= settings.DimLangIT,
						Id =1,
						Scaricato = false,
						Version = 0,
						VersionUp= settings.VersionLangIT
					});
					// With any other row count (zero, one, more than two) both languages are
					// written fresh with Version 0 and Scaricato false; rows with other Ids stay
					// in place.
					listAllPercorsi.Add (new tbl_percorsi {    
						Dim= settings.DimLangEN,
						Id =2,
						Scaricato = false,
						Version = 0,
						VersionUp= settings.VersionLangEN
					});
				}

				//update or insert
				foreach (var itm in listAllPercorsi) {
					// InsertOrReplace keys on the Id primary key, so rows 1 and 2 are overwritten
					// or inserted; the returned true does not say whether anything changed.
					conn.InsertOrReplace (itm);
				}
				conn.Close ();
				return true;
			}catch(Exception){
				return false;
			}
		}








		/// <summary>
		/// Targets one route's database; e.g. IdPercorso 1 and Lang "EN" give
		/// PathApp/percorsi/perc_1_EN/percorsoart.db, and media files are looked up in that same
		/// folder.
		/// </summary>
		public ManagerDB (long IdPercorso, string Lang)
		{
			_idPercorso = IdPercorso;
			_lang= Lang;
			namePercDir = "perc_" + _idPercorso + "_" + _lang; 
			_pathDb = Path.Combine (CommonFunction.PathApp, "percorsi", namePercDir, "percorsoart.db");
		}


		/// <summary>
		/// Each seen beacon is matched by Major and Minor to a tbl_beacon row, then through
		/// tbl_join_beacon_cont to content rows, each turned into a Content carrying at most its
		/// first photo.
		/// </summary>
		public List<Content> GetAllContentDetail (List<com.weltalio.art.ibeacon.ManagerBeacon.cust_beacons> listBeacons)
		{
			try{
				using var conn = new SQLiteConnection (_pathDb, true);
				conn.CreateTable<tbl_content_detail> ();
				conn.CreateTable<tbl_beacon> ();
				conn.CreateTable<tbl_join_beacon_cont> ();

				// ListOpere collects, across the whole call, the Codice values known to have audio
				// (TypeMulti 3), so a code found with audio under one beacon keeps the audio glyph
				// for later items.
				List<long> ListOpere = new List<long>();
				List<Content> listContent = new List<Content> ();

				foreach(var itmBeacon in listBeacons){
					// Only the first matching beacon row is used; an unmatched beacon contributes
					// nothing.
					var GetBeacon = conn.Table<tbl_beacon>().Where(p=> p.Major == itmBeacon.Major &&  p.Minor== itmBeacon.Minor).ToList().FirstOrDefault();
					if (GetBeacon != null) {
						var ListJoin = conn.Table<tbl_join_beacon_cont>().Where(p=> p.IdBeacon == GetBeacon.Id).ToList();

						foreach(var itmJoinBeacon in ListJoin){
							var GetCont = conn.Table<tbl_content_detail>().Where(p=> p.IdContent == itmJoinBeacon.IdContent).ToList().FirstOrDefault();
							if (GetCont != null) {

								Content itmCont = new Content {
									IdContent = GetCont.IdContent,
									Titolo = GetCont.Titolo,
									Codice = GetCont.Codice,
									ListFoto= new List<MultimediaContent>()
								};
								var ListDataMedia = conn.Table<tbl_multimedia_content>().Where(p=> p.IdContent == GetCont.IdContent &&  (p.TypeMulti==1 || p.TypeMulti == 3)).ToList();
								var ListFoto = ListDataMedia.Where(p=> p.TypeMulti==1);

								if (ListFoto.Count ()>0) {
									var itmFoto = ListFoto.First ();
									var pathFileFoto = Path.Combine (CommonFunction.PathApp, "percorsi", namePercDir, itmFoto.Nome);
									itmCont.ListFoto.Add (new MultimediaContent {
										IdMultiContent= itmFoto.IdMultimedia,
										Titolo= itmFoto.Nome,
										PathFile= pathFileFoto
									});
								}

								// Without audio of its own, sibling rows sharing the Codice are
								// checked; e.g. rows A and B with Codice 12, only B having audio:
								// code 12 is added and A gets the audio glyph.
								if (ListDataMedia.Where(p=> p.TypeMulti==3).Count() >0) {
									if (ListOpere.Where (p => p==GetCont.Codice).Count ()<=0) {
										ListOpere.Add (GetCont.Codice);
									}
								} else {
									//Check Codice multiplo has Audio, then this codice has Aduio
									var ListAllFromCode = conn.Table<tbl_content_detail>().Where(p=> p.Codice == GetCont.Codice).ToList();
									if (ListAllFromCode.Count()>1) {
										foreach (var itmSub in ListAllFromCode) {
											if (conn.Table<tbl_multimedia_content>().Where(p=> p.IdContent==itmSub.IdContent && p.TypeMulti==3).ToList().Count()>0 && ListOpere.Where (p => p == itmSub.Codice).Count()<=0){
												ListOpere.Add (itmSub.Codice);
											}

										}
									}
								}

								// The glyph depends only on whether the code is in ListOpere: the
								// first string for codes with audio, the second otherwise.
								if (ListOpere.Where (p => p==GetCont.Codice).Count ()>0) {
									itmCont.IcoTipoContent = "\uF025";
								} else {
									itmCont.IcoTipoContent = "\uF05A";
								}
								// No deduplication: content linked from two seen beacons is added
								// twice.
								listContent.Add (itmCont);

							}
								
						}

					}

				}




				conn.Close ();

				return listContent ;
			}catch(Exception){
				return new List<Content>();
			}
		}



		/// <summary>
		/// A blank or whitespace code returns all rows ordered by Codice; otherwise the text is
		/// parsed as a long. E.g. "42" matches Codice 42, "4a" fails to parse and searches Codice
		/// -1, and null throws in Trim, giving an empty list.
		/// </summary>
		public List<Content> GetAllContentDetail (string codice)
		{
			try{
				using var conn = new SQLiteConnection (_pathDb, true);
				conn.CreateTable<tbl_content_detail> ();
				List<long> ListOpere = new List<long>();

				List<tbl_content_detail> Lisall = new List<tbl_content_detail>();
				if (codice.Trim() == "") {
					Lisall = conn.Table<tbl_content_detail> ().OrderBy (p => p.Codice).ToList ();
				} else {
					long codicelong = -1;
					try{
						codicelong = Convert.ToInt64(codice);
					}catch{
					}
					Lisall = conn.Table<tbl_content_detail> ().Where (p => p.Codice == codicelong).OrderBy (p => p.Codice).ToList ();
				}

				
						List<Content> ListContent = new List<Content> ();
						foreach (var itm in Lisall) {
							Content itmCont = new Content {
								IdContent = itm.IdContent,
								Titolo = itm.Titolo,
								Codice = itm.Codice,
								ListFoto= new List<MultimediaContent>()
							};
							var ListDataMedia = conn.Table<tbl_multimedia_content>().Where(p=> p.IdContent== itm.IdContent &&  (p.TypeMulti==1 || p.TypeMulti == 3)).ToList();
							var ListFoto = ListDataMedia.Where(p=> p.TypeMulti==1);
							// Only the first photo row is attached, as in the beacon overload.
							if (ListFoto.Count ()>0) {
								var itmFoto = ListFoto.First ();
								var pathFileFoto = Path.Combine (CommonFunction.PathApp, "percorsi", namePercDir, itmFoto.Nome);
								itmCont.ListFoto.Add (new MultimediaContent {
									IdMultiContent= itmFoto.IdMultimedia,
									Titolo= itmFoto.Nome,
									PathFile= pathFileFoto
								});
							}
							// ListOpere only grows while the ordered rows are walked, so a row
							// gets the audio glyph if it or an earlier row with its code has
							// audio; with A(12, no audio) before B(12, audio), A keeps the second
							// glyph.
							if (ListDataMedia.Where(p=> p.TypeMulti==3).Count() >0 && ListOpere.Where (p => p==itm.Codice).Count ()<=0) {
										ListOpere.Add (itm.Codice);
									}
							if (ListOpere.Where (p => p==itm.Codice).Count ()>0) {
									itmCont.IcoTipoContent = "\uF025";
								} else {
									itmCont.IcoTipoContent = "\uF05A";
								}
							ListContent.Add (itmCont);
						}
						conn.Close ();
						return ListContent;

			}catch(Exception){
				return new List<Content>();
			}
		}

		/// <summary>
		/// Only content.IdContent is read from the argument. If no row has that id, reading GetCont
		/// throws and the method returns null, so callers must check for null.
		/// </summary>
		public Content GetContentDetail (Content content)
		{
			try{
				using var conn = new SQLiteConnection (_pathDb, true);
				conn.CreateTable<tbl_content_detail> ();
				conn.CreateTable<tbl_multimedia_content> ();


				var GetCont = conn.Table<tbl_content_detail>().Where(p=> p.IdContent == content.IdContent).FirstOrDefault();

				Content itmCont = new Content {
					SubTitle = GetCont.SubTitle,
					IdContent = GetCont.IdContent,
					Titolo = GetCont.Titolo,
					Descrizione = GetCont.Descrizione,
					ListFoto= new List<MultimediaContent>(),
					ListAudio = new List<MultimediaContent>(),
					SubContent = new List<Content>()
				};

				//Check Codice multiplo has Audio, then this codice has Audio
				var ListAllFromCode = conn.Table<tbl_content_detail>().Where(p=> p.Codice == GetCont.Codice).ToList();


				// Rows sharing the Codice are scanned in query order; the first with any audio
				// supplies all its audio files and the loop stops, so ListAudio holds audio from
				// at most one row, possibly a sibling's.
				foreach (var itmAllFromCode in ListAllFromCode.ToList()) {

					var ListDataAudio = conn.Table<tbl_multimedia_content>().Where(p=> p.IdContent == itmAllFromCode.IdContent && p.TypeMulti==3).ToList();
					if (ListDataAudio.Count() > 0) {

						foreach (var itmAudio in ListDataAudio) {
							var pathFileAudio = Path.Combine (CommonFunction.PathApp, "percorsi", namePercDir, itmAudio.Nome);
							itmCont.ListAudio.Add (new MultimediaContent {
								IdMultiContent= itmAudio.IdMultimedia,
								Titolo= itmAudio.Nome,
								PathFile= pathFileAudio
							});
						}
						break;
					}

				}
				//Mostra o no il dettaglio
				if ((GetCont.SubTitle ?? "").Trim() != "") {
					// Details are shown only for a non-blank SubTitle; null counts as blank.
					itmCont.IsVisibleDettagli = true;
				} else {
					itmCont.IsVisibleDettagli = false;
				}


				// Top-level photos are all TypeMulti 1 rows of the requested content, not just the
				// first as in the list methods.
				var ListDataPrincipalFoto = conn.Table<tbl_multimedia_content>().Where(p=> p.IdContent == content.IdContent &&  p.TypeMulti==1).ToList();
				foreach (var itmFoto in ListDataPrincipalFoto) {
					var pathFileFoto = Path.Combine (CommonFunction.PathApp, "percorsi", namePercDir, itmFoto.Nome);
					itmCont.ListFoto.Add (new MultimediaContent {
						IdMultiContent= itmFoto.IdMultimedia,
						Titolo= itmFoto.Nome,
						PathFile= pathFileFoto
					});
				}
				// SubContent gets one entry per row sharing the Codice, the requested one included
				// and flagged by IsSelectedOpera, each with all its own photos and empty audio and
				// sub-lists.
				foreach (var itmAllFromCode in ListAllFromCode.ToList()) {
					//Check TypeMulti 1 = Foto
					Content itmCont1 = new Content {
						SubTitle = itmAllFromCode.SubTitle,
						IdContent = itmAllFromCode.IdContent,
						Titolo = itmAllFromCode.Titolo,
						Descrizione = itmAllFromCode.Descrizione,
						ListFoto= new List<MultimediaContent>(),
						ListAudio = new List<MultimediaContent>(),
						SubContent = new List<Content>()
					};
					//Se corrisponde metto selected
					if (itmCont1.IdContent == content.IdContent) {
						itmCont1.IsSelectedOpera = true;
					} else {
						itmCont1.IsSelectedOpera = false;
					}
					var ListDataFoto= conn.Table<tbl_multimedia_content>().Where(p=> p.IdContent == itmAllFromCode.IdContent && p.TypeMulti==1).ToList();
					foreach (var itmFoto in ListDataFoto) {
						var pathFileFoto = Path.Combine (CommonFunction.PathApp, "percorsi", namePercDir, itmFoto.Nome);
						itmCont1.ListFoto.Add (new MultimediaContent {
							IdMultiContent= itmFoto.IdMultimedia,
							Titolo= itmFoto.Nome,
							PathFile= pathFileFoto
						});
					}
					itmCont.SubContent.Add (itmCont1);

				}

				conn.Close ();
				return itmCont;
			}catch(Exception){
				return null;
			}
		}



	}


	/// <summary>
	/// Rows sharing a Codice are treated as siblings for audio and SubContent by the queries above.
	/// </summary>
	public class tbl_content_detail
	{
		public long IdContent { get; set; }
		public string Titolo { get; set; }
		public string Descrizione { get; set; }
		public string ImageThumb{ get; set; }
		public long Codice { get; set; }
		public int  IdRaggio { get; set; }
		public string SubTitle { get; set; }
	}
	/// <summary>
	/// The queries treat TypeMulti 1 as a photo and 3 as audio; Nome is the file name inside the
	/// route folder.
	/// </summary>
	public class tbl_multimedia_content
	{
		public long IdMultimedia { get; set; }
		public long IdContent { get; set; }
		public int Position { get; set; }
		public int TypeMulti { get; set; }
		public string Nome{ get; set; }

	}

	/// <summary>
	/// Scanned beacons are matched on Major and Minor only; UDID is not compared here.
	/// </summary>
	public class tbl_beacon
	{
		public long Id { get; set; }
		public string UDID { get; set; }
		public long Major { get; set; }
		public long Minor { get; set; }
	}
	/// <summary>
	/// One row per language (Id 1 with IT values, Id 2 with EN): Version is the downloaded version,
	/// VersionUp the newest announced one, and SetScaricatoPercorso sets Scaricato.
	/// </summary>
	public class tbl_percorsi
	{
		/// <summary>
		/// The only declared key; InsertOrReplace needs it to replace rows 1 and 2 in place.
		/// </summary>
		[PrimaryKey]
		public int Id { get; set; }
		public long Version { get; set; }
		public string Dim{get;set;}
		public bool Scaricato { get; set; }
		public long VersionUp { get; set; }
	}
	/// <summary>
	/// Link table: one beacon can lead to several content rows, and one content row can be linked
	/// from several beacons.
	/// </summary>
	public class tbl_join_beacon_cont
	{
		public long IdBeacon { get; set; }
		public long IdContent { get; set; }
	}




}
