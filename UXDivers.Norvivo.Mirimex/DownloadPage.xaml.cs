/*
 * Shows a modal progress screen while one language's route is downloaded, reacting to events from
 * the download service. OnAppearing initialises the service, subscribes the completion, progress,
 * installation and error handlers, then requests the download. On completion, unless the user
 * cancelled, the route is marked as downloaded in the local database, the contents tab page is
 * pushed and the modal is popped. The isAnnullato flag links the cancel button to the completion
 * handler.
 */
using System;
using Xamarin.Forms;
using UXDivers.Norvivo.Mirimex.Resources;
using UXDivers.Norvivo.Mirimex.Dependency;
using UXDivers.Norvivo.Mirimex.Managers;

namespace UXDivers.Norvivo.Mirimex
{
	public partial class DownloadPage : ContentPage
	{
		LinguaPercorso _parcorso;

		/// <summary>
		/// Set only by a confirmed cancel; while true, the completion handler does nothing.
		/// </summary>
		bool isAnnullato = false;

		public DownloadPage(LinguaPercorso percorso)
		{
			_parcorso = percorso;

			InitializeComponent();

			avatar.Source = _parcorso.ImageBandiera;

			lblLingua.Text = _parcorso.Titolo;
			lblDimension.Text = _parcorso.Dimension;
			lblTitolo.Text = _parcorso.TitoloOpera;

			HockeyApp.MetricsManager.TrackEvent("Viewed_DownloadPercorsi", new System.Collections.Generic.Dictionary<string, string>
				{ { "open", "ok" } },
				new System.Collections.Generic.Dictionary<string, double>
				{ { "time", 1 } });
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (_parcorso == null)
				App.AppNavigationPage.Navigation.PopModalAsync();
			DependencyService.Get<IManagerDownloads>().Init();

			DependencyService.Get<IManagerDownloads>().DownloadComplete += (o, e) =>
			{
				if (!isAnnullato)
				{
					DependencyService.Get<IManagerDownloads>().AbortAllAsyncRequest();

					prgAvanzamento.Progress = 1;

					ManagerDB manager = new ManagerDB();
					manager.SetScaricatoPercorso(_parcorso.IdLingua);
					// Builds a fresh LinguaPercorso carrying only the language id, route id and
					// code for the contents page.
					LinguaPercorso lgp = new LinguaPercorso { IdLingua = _parcorso.IdLingua, IdPercorso = _parcorso.IdPercorso, Codice = _parcorso.Codice }; 

					Device.BeginInvokeOnMainThread(() =>{
						App.AppNavigationPage.Navigation.PushAsync(new ContentsTabPage(new Percorso() { IdPercorso = _parcorso.IdPercorso }, lgp));
						App.AppNavigationPage.Navigation.PopModalAsync();
					});
				}
			};

			DependencyService.Get<IManagerDownloads>().ChangeProgressPercentage += (o, e) =>
			{
				// A value of 40 becomes 0.4 and is shown; values above 95 are ignored, so the bar
				// stays put until completion sets it to 1.
				double percent = (e / 100.0);
				if (percent <= 0.95)
					prgAvanzamento.Progress = percent;
			};

			DependencyService.Get<IManagerDownloads>().InstallazioneInCorso += (o, e) =>
			{
				lblDownloadTop.Text = AppResources.strInstallazioneInCorso;
			};

			DependencyService.Get<IManagerDownloads>().ErrorDownload += (o, e) =>
		   {
			   Device.BeginInvokeOnMainThread(() => {
				   App.AppNavigationPage.Navigation.PopModalAsync();
			   });
		   };

			DependencyService.Get<IManagerDownloads>().DownloadPercorso(_parcorso.IdPercorso, _parcorso.Codice);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			App.IsOpenDownloadPage = false;
		}

		public async void OnAnnullaClicked(object sender, EventArgs e)
		{
			bool opt = await DisplayAlert(AppResources.strAlertTitleInterrompiDown, AppResources.strAlertDescInterrompiDown, AppResources.strSi, AppResources.strNo);
			if (opt)
			{
				// The flag is set at once, before the abort, so a completion already queued on the
				// main thread sees it.
				isAnnullato = true;
				DependencyService.Get<IManagerDownloads>().AbortAllAsyncRequest();
				Device.BeginInvokeOnMainThread(() =>
				{
					App.IsOpenDownloadPage = false;
					App.AppNavigationPage.Navigation.PopModalAsync();
				});
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true swallows the hardware back button, so the page closes only through
			// cancel, completion or error.
			return true;
		}
	}
}
