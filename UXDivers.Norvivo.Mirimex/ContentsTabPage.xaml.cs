/*
 * Tabbed page holding two content lists built from the same Percorso and LinguaPercorso, disposing
 * the DependencyService audio player whenever it appears.
 */
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	public partial class ContentsTabPage : TabbedPage
	{
		public ContentsTabPage (Percorso perc, LinguaPercorso ling)
		{
			InitializeComponent ();
		
			// Tabs appear in insertion order, so this list is the first tab.
			Children.Add(new ContentsListPage (perc, ling));	
			Children.Add(new ContentsProxyListPage (perc, ling));	
		}
		protected override void OnAppearing()
		{
			var audio = DependencyService.Get<Norvivo.Mirimex.Dependency.IAudioPlayer>();
			audio.Dispose();
			base.OnAppearing();
		}

	}
}
