/*
 * Shows a list of nearby contents for one route and language, filled by a view model that receives
 * this page so it can call StartRefreshList, EndRefreshList and RefreshLayerNoContent. Refreshes
 * run when the page appears with Bluetooth on, when the refresh button is tapped, and ten seconds
 * after Bluetooth reports On. Any other Bluetooth state swaps the list for a message layer.
 * CurrentTypeContent records which layer is shown, so repeated requests for the same layer do
 * nothing.
 */
using Plugin.BLE;
using System;
using System.Linq;
using UXDivers.Norvivo.Mirimex.Dependency;
using UXDivers.Norvivo.Mirimex.Resources;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex {
	public partial class ContentsProxyListPage : ContentPage {
		private ContentsProxyViewModel _viewModel;
		private Percorso _percorso;
		private LinguaPercorso _linguaPercorso;


		/// <summary>
		/// Starts as NotDefin, so the first call to RefreshLayerNoContent with Hidden, NoContent or
		/// NoBT always applies its layout.
		/// </summary>
		private TypeContentNoContentBT CurrentTypeContent = TypeContentNoContentBT.NotDefin;


		public ContentsProxyListPage(Percorso percorso, LinguaPercorso linguaPercorso) {
			InitializeComponent ();

			_percorso = percorso;
			_linguaPercorso = linguaPercorso;

			// The enable-Bluetooth button stays hidden on iOS, here and again in the NoBT layout,
			// so OnBTOn can only be reached on other platforms.
			if (Device.OS == TargetPlatform.iOS) {
				lytNoContBTButton.IsVisible = false;
			}


			_viewModel = new ContentsProxyViewModel(_percorso.IdPercorso, _linguaPercorso.Codice,this);
			BindingContext = _viewModel;

			// Reacts to every adapter state change: On shows the loading layer and schedules a
			// refresh, and any other state shows the no-Bluetooth layer.
			CrossBluetoothLE.Current.StateChanged += (s, e) => {

				if (e.NewState == Plugin.BLE.Abstractions.Contracts.BluetoothState.On) {

					Device.BeginInvokeOnMainThread(() => {
						lytLoading.IsVisible = true;
						btnRefresh.IsVisible = false;
					});

					// The timer fires once after 10 seconds and starts the refresh from the timer
					// callback; returning false stops it from repeating.
					Device.StartTimer(TimeSpan.FromSeconds(10), () => {

						// The continuation waits for the refresh off the UI thread, so the scroll
						// and hiding the loading layer only happen once the list is filled.
						_viewModel.TaskRefresh().ContinueWith(t =>
						Device.BeginInvokeOnMainThread(() => {

							// The empty catch keeps a failed scroll from stopping the loading
							// layer from being hidden below.
							try {
								if(_viewModel.ContentsList.Count() > 0)
									lstContentsProxy.ScrollTo(_viewModel.ContentsList.First(), ScrollToPosition.Start, false);
							} catch {
							}

							lytLoading.IsVisible = false;
							btnRefresh.IsVisible = true;
						}));

						return false;
					});

				} else {

					Device.BeginInvokeOnMainThread(() => {
						RefreshLayerNoContent(TypeContentNoContentBT.NoBT);
					});

				}

			};
		}

		public void EndRefreshList() {
			Device.BeginInvokeOnMainThread(() => {
				if (lstContentsProxy != null)
					lstContentsProxy.EndRefresh();
			});
		}

		public void StartRefreshList() {
			Device.BeginInvokeOnMainThread(() => {
				if (lstContentsProxy != null)
					lstContentsProxy.BeginRefresh();
			});
			
		}

		/// <summary>
		/// The field is set before the UI work is queued, so a second call with the same kind
		/// returns at once, even before the first layout has run. Hidden shows the list and the
		/// refresh button. NoContent keeps the list and adds the message layer with its text and
		/// image. NoBT hides the list and the refresh button.
		/// </summary>
		public void RefreshLayerNoContent(TypeContentNoContentBT enmTypeContent) {

			if (enmTypeContent != CurrentTypeContent) {
				CurrentTypeContent = enmTypeContent;

				Device.BeginInvokeOnMainThread(() => {
					if (lytNoContBT != null) {

						if (enmTypeContent == TypeContentNoContentBT.Hidden) {
							btnRefresh.IsVisible = true;
							lstContentsProxy.IsVisible = true;
							lytNoContBT.IsVisible = false;

						} else if (enmTypeContent == TypeContentNoContentBT.NoContent) {

							btnRefresh.IsVisible = true;
							lstContentsProxy.IsVisible = true;
							lytNoContBT.IsVisible = true;
							lytNoContBTButton.IsVisible = false;
							lytNoContBTLabel.IsVisible = true;
							lytNoContBTImage.IsVisible = true;

							lytNoContBTLabel.Text = AppResources.strAvvicinatiOperaPerInfo;
							lytNoContBTImage.Source = "proxquadro.png";

						} else if (enmTypeContent == TypeContentNoContentBT.NoBT) {

							btnRefresh.IsVisible = false;
							lstContentsProxy.IsVisible = false;
							lytNoContBT.IsVisible = true;
							if (Device.OS == TargetPlatform.iOS) {
								lytNoContBTButton.IsVisible = false;
							} else {
								lytNoContBTButton.IsVisible = true;
							}
							lytNoContBTLabel.IsVisible = true;
							lytNoContBTImage.IsVisible = true;

							lytNoContBTLabel.Text = AppResources.strModalitaVicinoTe;
							lytNoContBTImage.Source = "bluetooth.png";

						}
					}
				});
			}
		}


		protected override void OnAppearing() {
			base.OnAppearing();

			// With Bluetooth off, nothing is loaded here; the refresh waits until StateChanged
			// reports On.
			if (CrossBluetoothLE.Current.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.On) {
				RefreshData();
			}

		}

		/// <summary>
		/// The loading layer is hidden right after the scroll is queued, so it can disappear before
		/// the scroll has run.
		/// </summary>
		public async void RefreshData() {

			if (_viewModel != null) {
				lytLoading.IsVisible = true;
				btnRefresh.IsVisible = false;

				await _viewModel.TaskRefresh();

				Device.BeginInvokeOnMainThread(() => {
					try {
						if (_viewModel.ContentsList.Count() > 0)
							lstContentsProxy.ScrollTo(_viewModel.ContentsList.First(), ScrollToPosition.Start, false);
					} catch {
					}
				});

				lytLoading.IsVisible = false;
				btnRefresh.IsVisible = true;
			}

		}

		private async void OnItemTapped(object sender, EventArgs e) {
			if (((ListView)sender).SelectedItem != null) {
				// Clearing SelectedItem after reading it lets the same item be tapped again.
				var detailPage = new ContentDetailPage((Content)((ListView)sender).SelectedItem, _percorso.IdPercorso, _linguaPercorso.Codice, false);
				((ListView)sender).SelectedItem = null;
				await App.AppNavigationPage.Navigation.PushAsync(detailPage);
			}

		}



		private void OnRefreshTapped(object sender, EventArgs e) {
			RefreshData();
		}

		/// <summary>
		/// No refresh starts here; when the adapter reports On, the StateChanged handler schedules
		/// it.
		/// </summary>
		private void OnBTOn(object sender, EventArgs e) {
			var bt = DependencyService.Get<IBTManager>();
			bt.Enable();
		}

	}
}
