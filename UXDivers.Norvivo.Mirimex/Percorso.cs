using System.Collections.Generic;

namespace UXDivers.Norvivo.Mirimex
{
	/// <summary>
	/// A tour with the languages it can be listened in.
	/// </summary>
	public class Percorso
	{
		public long IdPercorso { get; set; }
		public string Titolo { get; set; }
		public string Descrizione { get; set; }
		public List<LinguaPercorso> ListLingue { get; set; }
	}
}
