using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	/// <summary>
	/// Group header of the tour list, bound to a GroupedPercorsiModel.
	/// </summary>
	public partial class PercorsiGroupItemTemplate : ContentView
	{
		public PercorsiGroupItemTemplate()
		{
			InitializeComponent();
		}
	}
}
