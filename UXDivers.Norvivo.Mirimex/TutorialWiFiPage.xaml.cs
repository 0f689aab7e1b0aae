/*
 * A tutorial page that builds its XAML-defined UI and then reports one HockeyApp view event when
 * constructed. Its close handler pops the topmost modal off the app's shared navigation page.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using HockeyApp;

namespace UXDivers.Norvivo.Mirimex
{
    public partial class TutorialWiFiPage : ContentPage
    {
        public TutorialWiFiPage()
        {
            InitializeComponent();
            // TRACKIAMO SUL SERVER
            var metrics = new Dictionary<string, string>{
                    { "open", "ok"}
                };
            var metricsNumeri = new Dictionary<string, double>{
                    { "time", 1.0 }
                };
            MetricsManager.TrackEvent("Viewed_TutoriaWifi", metrics, metricsNumeri);
        }


        void OnCloseClick(object sender, EventArgs e)
        {
            // Synchronous exceptions, including one from an unset AppNavigationPage, are discarded
            // so they do not leave the click handler.
            try
            {
                App.AppNavigationPage.Navigation.PopModalAsync();
            }
            catch { }
        }
    }
}
