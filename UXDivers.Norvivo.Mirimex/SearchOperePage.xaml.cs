/*
 * Numeric keypad shown as a modal, where the user types a code of up to four digits and opens the
 * matching content's detail page. Each digit button appends to the search label and reruns the
 * lookup through the view model, which enables OK only while the code matches a content. OK
 * repeats the lookup, pushes a ContentDetailPage onto the app's navigation page and then closes
 * the modal. The delete button drops the last character. The path and language given to the
 * constructor scope the view model and are passed on to the detail page.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;


namespace UXDivers.Norvivo.Mirimex
{
    public partial class SearchOperePage : ContentPage
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and OnTextChanged then leaves the
        /// OK button as it is.
        /// </summary>
        ContentsViewModel _viewModel;

        /// <summary>
        /// Kept only to pass the path id and language code to the detail page that OK opens.
        /// </summary>
        Percorso _percorso;
        LinguaPercorso _linguaPercorso;

        public SearchOperePage()
        {
            InitializeComponent();
        }

        public SearchOperePage(Percorso percorso, LinguaPercorso linguaPercorso)
        {
            InitializeComponent();

            _percorso = percorso;
            _linguaPercorso = linguaPercorso;

            // Questo contentsViewModel prende solo le opere del percorso corrente
            _viewModel = new ContentsViewModel(
                _percorso.IdPercorso, _linguaPercorso.Codice);
        }

        /// <summary>
        /// Sets OK to enabled exactly when SearchFromCodice finds a content for the trimmed text.
        /// If the lookup throws, the exception is swallowed and the button keeps its previous
        /// state.
        /// </summary>
        void OnTextChanged()
        {
            try
            {
                if (_viewModel != null)
                {

                    if (_viewModel.SearchFromCodice(lblSearchBox.Text.Trim()) == null)
                    {
                        btnOk.IsEnabled = false;
                    }
                    else
                    {
                        btnOk.IsEnabled = true;
                    }

                }
            }
            catch
            {
            }
        }

        public void OnCloseTapped(object sender, EventArgs e)
        {
            App.AppNavigationPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// The guard checks the length before appending, so at most four digits are kept. For
        /// example, "123" has length 3 and becomes "1234", while "1234" has length 4 and is
        /// refused. The other digit handlers use the same guard, and all of them assume Text is not
        /// null.
        /// </summary>
        public void btnUnoClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "1";
                OnTextChanged();
            }
        }

        public void btnDueClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "2";
                OnTextChanged();
            }
        }

        public void btnTreClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "3";
                OnTextChanged();
            }
        }

        public void btnQuattroClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "4";
                OnTextChanged();
            }
        }

        public void btnCinqueClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "5";
                OnTextChanged();
            }
        }

        public void btnSeiClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "6";
                OnTextChanged();
            }
        }

        public void btnSetteClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "7";
                OnTextChanged();
            }
        }

        public void btnOttoClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "8";
                OnTextChanged();
            }
        }

        public void btnNoveClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "9";
                OnTextChanged();
            }
        }

        public void btnZeroClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length <= 3)
            {
                lblSearchBox.Text += "0";
                OnTextChanged();
            }
        }

        /// <summary>
        /// Searches again instead of relying on the button state, so a code without a match does
        /// nothing.
        /// </summary>
        public void btnOkClicked(object sender, EventArgs e)
        {

            Content content = _viewModel.SearchFromCodice(lblSearchBox.Text.Trim());

            if(content != null)
            {
                ContentDetailPage pagedettagliocontenuto = new ContentDetailPage(
                    content,
                    _percorso.IdPercorso,
                    _linguaPercorso.Codice,
                    true);

                // The detail page is pushed onto the main stack beneath the modal. The modal is
                // then popped, so the detail page is what remains visible. Neither call is
                // awaited.
                App.AppNavigationPage.Navigation.PushAsync(pagedettagliocontenuto);
                App.AppNavigationPage.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Works on the trimmed text, so "12 " becomes "1". Empty text is left unchanged and the
        /// lookup is not rerun.
        /// </summary>
        public void btnCancellaClicked(object sender, EventArgs e)
        {
            if (lblSearchBox.Text.Trim().Length > 0)
            {
                lblSearchBox.Text =
                lblSearchBox.Text.Trim().Remove(lblSearchBox.Text.Trim().Length - 1);

                OnTextChanged();
            }
        }

    }
}
