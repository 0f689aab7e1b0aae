/*
 * Shows the list of routes from a PercorsiViewModel and acts on taps on its entries. Each time the
 * page appears, it clears App.IsOpenDownloadPage and refreshes the view model. A tapped entry
 * either opens its route contents or, if it still has to be downloaded, opens a download page
 * while connected or shows an alert when offline. The selection is cleared after each tap so the
 * same entry can be chosen again.
 */
using System;
using Plugin.Connectivity;
using Xamarin.Forms;
using UXDivers.Norvivo.Mirimex.Resources;
using Xamarin.Forms.Xaml;

namespace UXDivers.Norvivo.Mirimex
{
    /// <summary>
    /// Pagina con la lista dei percorsi
    /// </summary>
    public partial class PercorsiListPage : ContentPage
    {
        private PercorsiViewModel _viewModel;

        /// <summary>
        /// Costruttore
        /// </summary>
        public PercorsiListPage()
        {
            InitializeComponent();

            BindingContext = _viewModel = new PercorsiViewModel();

            // Records a view event with fixed values each time the page is built.
            HockeyApp.MetricsManager.TrackEvent("Viewed_Percorsi", new System.Collections.Generic.Dictionary<string, string>
            {
                {"open", "ok"},
            }, new System.Collections.Generic.Dictionary<string, double>
            {
                { "time", 1 }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Clearing the flag here lets a download page open again once the user is back on this
            // list.
            App.IsOpenDownloadPage = false;

            _viewModel.Refresh();
        }

        /// <summary>
        /// Metodo chiamato quando viene cliccato il pulsante del tutorial
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTutorialTapped(object sender, EventArgs e)
        {
            App.AppNavigationPage.Navigation.PushModalAsync(new TutorialWiFiPage());
        }

        /// <summary>
        /// Metodo chiamato quando viene selezionato un elemento della lista (percorso)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemTapped(object sender, EventArgs e)
        {
            try
            {
                var listView = (ListView)sender;
                // Nothing happens when the selection is empty, as it is after being cleared below.
                if (listView.SelectedItem != null)
                {
                    var lingueList = listView.SelectedItem as LinguaPercorso;
                    if (lingueList != null)
                    {
                        if (!lingueList.IsDaScaricare)
                        {
                            // The Percorso passed on carries only the route id taken from the
                            // tapped entry.
                            App.AppNavigationPage.Navigation.PushAsync(new ContentsTabPage(new Percorso() { IdPercorso = lingueList.IdPercorso }, lingueList));
                        }
                        else
                        {
                            if (CrossConnectivity.Current.IsConnected)
                            {
                                // The flag stops repeated taps from stacking a second download
                                // page before this page appears again.
                                if (!App.IsOpenDownloadPage)
                                {
                                    App.IsOpenDownloadPage = true;
                                    App.AppNavigationPage.Navigation.PushModalAsync(new DownloadPage(lingueList));
                                }
                            }
                            else
                            {
                                DisplayAlert(AppResources.strAlertTitleNoConnection,
                                    AppResources.strAlertDescNoConnection,
                                    AppResources.striButtonContinua);
                            }
                        }
                    }

                    // This also runs when the selected item is not a LinguaPercorso.
                    listView.SelectedItem = null;
                }
            }
            catch
            {
            }
        }

    }
}
