/*
 * A reusable content view whose layout is loaded from XAML.
 */
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	public partial class PercorsoItemTemplate : ContentView
	{
		public PercorsoItemTemplate()
		{
			// Builds the XAML-declared child views; members are null before this.
			InitializeComponent();
		}
	}
}
