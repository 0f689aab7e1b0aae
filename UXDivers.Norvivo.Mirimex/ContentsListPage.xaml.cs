/*
 * Builds a contents list page for one Percorso and LinguaPercorso. It binds a ContentsViewModel
 * keyed by the route id and language code, passes typed text to its Search, opens a modal search
 * page, and pushes a detail page for a tapped item.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Norvivo.Mirimex
{
	public partial class ContentsListPage : ContentPage
	{
		ContentsViewModel _viewModel;
		Percorso _percorso;
		LinguaPercorso _linguaPercorso;

		public ContentsListPage (Percorso percorso, LinguaPercorso linguaPercorso)
		{
			InitializeComponent ();

			_percorso = percorso;
			_linguaPercorso = linguaPercorso;

			_viewModel = new ContentsViewModel(_percorso.IdPercorso, _linguaPercorso.Codice);

			BindingContext = _viewModel;

		}

		void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Any exception from Search is swallowed, so typing continues even when a search
			// fails.
			try {
				if(_viewModel != null)
				{
					_viewModel.Search(e.NewTextValue);
				}
			}
			catch {
			}
		}

		void OnSearchTapped(object sender, EventArgs e)
		{
			//Check whether modal view 
			if (App.AppNavigationPage.Navigation.ModalStack.Count() > 0) //There are modal views already
			{
				// Skips the push while any modal is open, so repeated taps cannot stack a second
				// search page.
				return;
			}
			App.AppNavigationPage.Navigation.PushModalAsync (new SearchOperePage (_percorso, _linguaPercorso));
		}

		async void OnItemTapped(object sender, EventArgs e)
		{
			if ((sender as ListView).SelectedItem != null)
			{
				var detailPage = new ContentDetailPage((Content)((ListView)sender).SelectedItem, _percorso.IdPercorso, _linguaPercorso.Codice, true);
				((ListView)sender).SelectedItem = null;
				await App.AppNavigationPage.Navigation.PushAsync(detailPage);
			}
		}
	}
}
