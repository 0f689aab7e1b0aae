/*
 * Home page that sends a view metric when built, and routes its buttons to other pages through the
 * shared App.AppNavigationPage. Every time it appears it clears App.IsOpenDownloadPage and gives
 * the audio guide button focus. The intro video and the three external web pages first check
 * network connectivity and show the same no-connection alert if offline. The audio guide handler
 * opens the route list only once route settings are present, fetching and saving them first when
 * they are missing.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using UXDivers.Norvivo.Mirimex.Resources;
using Xamarin.Forms.Xaml;
using UXDivers.Norvivo.Shared;
using HockeyApp;
using Plugin.Connectivity;
using UXDivers.Norvivo.Mirimex.Dependency;
using UXDivers.Norvivo.Mirimex.Managers;

namespace UXDivers.Norvivo.Mirimex
{
	public partial class MainRootPage : ContentPage
	{
        public MainRootPage()
        {
            InitializeComponent();

            //Track history
            MetricsManager.TrackEvent("Viewed_Home", new Dictionary<string, string> { { "open", "ok" } }, new Dictionary<string, double> { { "time", 1 } });                     
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Cleared on each return to the home page, so the flag never stays set once this page
            // is showing again.
            App.IsOpenDownloadPage = false;

            //set focus
            btnAudioGuid.Focus();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public void OnLaBasilica(object sender, EventArgs e)
        {
            // Pushed modally, with no connectivity check, unlike the web link pages, which go onto
            // the normal navigation stack.
            App.AppNavigationPage.Navigation.PushModalAsync(new LaBasilicaPage());                    
        }        

        public void OnIntro(object sender, EventArgs e)
        {
            // Connectivity is read at click time, so the video page opens only while a connection
            // exists.
            if (CrossConnectivity.Current.IsConnected)
                App.AppNavigationPage.Navigation.PushModalAsync(new VideoWebPage());
            else
                DisplayAlert(AppResources.strAlertTitleNoConnection, AppResources.strAlertDescNoConnection, AppResources.striButtonContinua);             
        }

        public void OnWebSiteClick(object sender, EventArgs e)
        {
            // The web site, Facebook and Twitter handlers differ only in the address and title
            // passed to CommonWebPage.
            if (CrossConnectivity.Current.IsConnected)
                App.AppNavigationPage.Navigation.PushAsync(new CommonWebPage("http://www.examplesite.example/", "Example Site"));
            else
                DisplayAlert(AppResources.strAlertTitleNoConnection, AppResources.strAlertDescNoConnection, AppResources.striButtonContinua);
        }

        public void OnFbaClick(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
                App.AppNavigationPage.Navigation.PushAsync(new CommonWebPage("https://www.facebook.com/examplesite/", "Facebook"));
            else
                DisplayAlert(AppResources.strAlertTitleNoConnection, AppResources.strAlertDescNoConnection, AppResources.striButtonContinua);
        }

        public void OnTwClick(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
                App.AppNavigationPage.Navigation.PushAsync(new CommonWebPage("https://twitter.com/examplesite", "Twitter"));
            else
                DisplayAlert(AppResources.strAlertTitleNoConnection, AppResources.strAlertDescNoConnection, AppResources.striButtonContinua);
        }

        public async void OnAudioGuidaClicked(object sender, EventArgs e)
        {
            //controlla se ci sono i percorsi su db
            ManagerPercorsi manPer = new ManagerPercorsi();
            // A false result means route settings are not usable yet and must be fetched before
            // the list can open.
            bool flCaricaPercorso = manPer.GetInitSettingsOnline();

            if (flCaricaPercorso == false)
            {
                //se non li trovo provo a ricaricarli
                settings_parcorsi setPerOffline = await DependencyService.Get<IManagerCheckUpdate>().GetCheckUpdate();

                if (setPerOffline != null) //quindi esiste una connessione
                {
                    // write update date on db
                    ManagerDB mdb = new ManagerDB();
                    // The fetched update is stored before InitSettingOnline runs, so
                    // re-initialisation works from the refreshed data.
                    mdb.SetRefreshUpdatePercorso(setPerOffline);

                    manPer.InitSettingOnline();

                    // Reached only after a successful fetch; if the fetch fails, the user stays on
                    // the home page and sees the alert.
                    await App.AppNavigationPage.Navigation.PushAsync(new PercorsiListPage());
                }
                else
                    await DisplayAlert(AppResources.strAlertTitleNoConnection, AppResources.strAlertDescNoConnection, AppResources.striButtonContinua);
            }
            else
                await App.AppNavigationPage.Navigation.PushAsync(new PercorsiListPage());

        }

    }
}
