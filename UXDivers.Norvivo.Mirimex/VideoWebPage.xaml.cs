/*
 * Shows a web page in a web view each time the page appears, displays a loading label while the
 * web view navigates, and closes itself by popping the modal stack of the app's navigation page.
 */
using System;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
    public partial class VideoWebPage : ContentPage
    {
        public VideoWebPage()
        {
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Because the source is set here and not in the constructor, the page reloads each
            // time it reappears.
            wvVideo.Source = "http://videos.example/clips/index.html";

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        void webOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // The label stays visible until webOnEndNavigating hides it.
            LoadingLabel.IsVisible = true;
        }

        void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            LoadingLabel.IsVisible = false;
        }


        void OnCloseButtonClicked(object sender, EventArgs args)
        {
            try
            {
                App.AppNavigationPage.Navigation.PopModalAsync();
            }
            catch (Exception)
            {
            }


        }

    }
}
