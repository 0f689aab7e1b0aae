using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	/// <summary>
	/// Row of the works lists, bound to a Content.
	/// </summary>
	public partial class ContentProxyItem : ContentView
	{
		public ContentProxyItem()
		{
			InitializeComponent();
		}
	}
}
