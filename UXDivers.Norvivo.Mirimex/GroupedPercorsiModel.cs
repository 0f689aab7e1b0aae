/*
 * An observable collection of LinguaPercorso items that also carries a long and short name.
 */
using System.Collections.ObjectModel;

namespace UXDivers.Norvivo.Mirimex
{
	public class GroupedPercorsiModel : ObservableCollection<LinguaPercorso>
	{
		public string LongName { get; set; }

		public string ShortName { get; set; }

		public GroupedPercorsiModel()
		{
		}
	}
}
