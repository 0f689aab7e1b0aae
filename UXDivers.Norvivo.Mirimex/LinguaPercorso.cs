namespace UXDivers.Norvivo.Mirimex
{
	/// <summary>
	/// One language of a tour, as a row of the tour list; IdLingua matches tbl_percorsi.Id.
	/// </summary>
	public class LinguaPercorso
	{
		public long IdPercorso { get; set; }
		public int IdLingua { get; set; }
		public string ImageBandiera { get; set; }
		public string Codice { get; set; }
		public string Titolo { get; set; }
		public string TitoloOpera { get; set; }
		public string Dimension { get; set; }
		public bool IsScaricato { get; set; }
		public bool IsDaScaricare { get; set; }
		public string ColorExBoxFooter { get; set; }
	}
}
