/*
 * A modal page whose click handler dismisses it by popping the top modal page from the app-wide
 * navigation page.
 */
using System;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
    public partial class LaBasilicaPage : ContentPage
    {
        public LaBasilicaPage()
        {
            InitializeComponent();
        }

		void OnCloseButtonClicked(object sender, EventArgs args)
        {
            // Exceptions thrown while starting the pop are ignored, and the task is not awaited.
            try
            {
                //Close modal page
                App.AppNavigationPage.Navigation.PopModalAsync();
            }
            catch(Exception)
            {

            }
        }
    }
}
