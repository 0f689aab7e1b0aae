using System;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	/// <summary>
	/// Shows one image full screen, modally; a tap on it closes the page.
	/// </summary>
	public partial class ProductImageFullScreenPage : ContentPage
	{
		public ProductImageFullScreenPage(ImageSource source)
		{
			InitializeComponent();
			imgFullScreen.Source = source;
		}

		void OnCloseTapped(object sender, EventArgs e)
		{
			App.AppNavigationPage.Navigation.PopModalAsync();
		}
	}
}
