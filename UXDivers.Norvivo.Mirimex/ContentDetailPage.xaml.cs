/*
 * Shows the detail page for one content item. On construction it logs a view event tagged with the
 * source (search or beacon) and builds a ContentViewModel as the binding context. It shows the
 * gallery, description label and audio player only when the content has data for them. With audio,
 * a platform player from DependencyService loads the first track, starts at once, and raises state
 * and time events that update the play icon, time label and slider on the UI thread. The back
 * button stops and disposes the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Norvivo.Mirimex.Dependency;
using UXDivers.Norvivo.Shared;

using HockeyApp;

namespace UXDivers.Norvivo.Mirimex
{
    public partial class ContentDetailPage : ContentPage
    {
        ContentViewModel _viewModel;
        /// <summary>
        /// Assigned only when the content has at least one audio track, so it stays null otherwise.
        /// </summary>
        IAudioPlayer sAudioPlayer;
        /// <summary>
        /// Set on the first image tap and cleared in OnAppearing, so one full-screen page is pushed
        /// per visit to this page.
        /// </summary>
        Boolean imageClicked;


        public ContentDetailPage(Content content, long idPercorso, string lang, bool fromSearch)
        {
            InitializeComponent();

            if (fromSearch)
            {
                MetricsManager.TrackEvent("Viewed_Cont_FromSearch_" + content.IdContent, new Dictionary<string, string> { { "open", "ok" } }, new Dictionary<string, double> { { "time", 1 } });
            }
            else
            {
                MetricsManager.TrackEvent("Viewed_Cont_FromBeacon_" + content.IdContent, new Dictionary<string, string> { { "open", "ok" } }, new Dictionary<string, double> { { "time", 1 } });

            }

            _viewModel = new ContentViewModel(content,idPercorso, lang, this);
            // The gallery appears only with two or more sub contents; one or none hides it.
            if (_viewModel.Content.SubContent.Count() > 1)
            {
                // Sub contents are laid out three per row: 7 items give 7 / 3.0 = 2.33, rounded up
                // to 3 rows. Dividing by 3.0 keeps the fraction that Ceiling needs.
                Int16 numRighe = Convert.ToInt16(Math.Ceiling(_viewModel.Content.SubContent.Count() / 3.0));
                this.grdAltreOpere.RowCount = numRighe;
                this.stkGallery.IsVisible = true;
                this.grdAltreOpere.IsVisible = true;
            }
            else
            {
                this.stkGallery.IsVisible = false;
                this.grdAltreOpere.IsVisible = false;
            }

            // A null, empty or whitespace-only description hides the label.
            if (_viewModel.Content.Descrizione == null ||
                    _viewModel.Content.Descrizione.Trim() == "" )
            {
                lblApprofondimenti.IsVisible = false;
            } else
            {
                lblApprofondimenti.IsVisible = true;
            }
            
                

            BindingContext = _viewModel;

            if (_viewModel.Content.ListAudio.Count() > 0)
            {
                this.stkLettore.IsVisible = true;
                this.sldTime.IsVisible = true;
                this.sldTime.IsEnabled = true;
                this.sldTime.Focus();
                sAudioPlayer = DependencyService.Get<IAudioPlayer>();
                // Only the first audio track is loaded; any later tracks are not played.
                sAudioPlayer.Init(_viewModel.Content.ListAudio.First().PathFile);
                sAudioPlayer.ChangedStatePlayer += (object o, ChangedStatePlayerEventHandler e) =>
                {
                    // Player events may arrive off the UI thread, so control updates are
                    // marshalled to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (e.IsPlaying)
                            this.btnPlay.Source = "pause.png";
                        else
                            this.btnPlay.Source = "play.png";
                    });
                };
                sAudioPlayer.ChangedCurrentTime += (object o, ChangedCurrentTimeEventHandler e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblCurrentTempos.Text = e.CurrentTime.Minutes.ToString("00") + ":" + e.CurrentTime.Seconds.ToString("00");
                        // The slider range in XAML is 0 to 100, so this value is a percentage of
                        // the track; it is set without the seek handler, which is for the user's moves.
                        sldTime.ValueChanged -= OnSliderValueChanged;
                        sldTime.Value = e.CurrentPerc;
                        sldTime.ValueChanged += OnSliderValueChanged;
                    });
                };

                // The total is read right after Init, before playback starts.
                lblTotTempo.Text = sAudioPlayer.TotalTime.Minutes.ToString("00") + ":" + sAudioPlayer.TotalTime.Seconds.ToString("00");

                //Play Audio
                sAudioPlayer.Play();
            }
            else
            {
                this.stkLettore.IsVisible = false;
            }
        }

        public void SetCurrentContent(Content current)
        {
            imgFoto.Source = current.FirstFoto.PathFile;
            lblTitolo.Text = current.Titolo;
            lblSubTitle.Text = current.SubTitle;
            lblDescrizione.Text = current.Descrizione;
        }


        void OnSliderValueChanged(object sender, ValueChangedEventArgs value)
        {
            // NewValue is the slider percentage; Convert.ToInt16 rounds it, so 42.6 seeks to 43.
            sAudioPlayer.GoTo(Convert.ToInt16(value.NewValue));
        }

        public void OnPlayTapped(object sender, EventArgs e)
        {
            // The play icon is not changed here; the ChangedStatePlayer handler updates it when
            // the player reports its new state.
            if (sAudioPlayer.IsPlaying)
            {
                sAudioPlayer.Pause();
            }
            else
            {
                sAudioPlayer.Play();
            }
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing();
            imageClicked = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // The null check covers content without audio. Pausing before Dispose stops playback
            // before the player is released.
            if(sAudioPlayer!=null)
            {
                sAudioPlayer.Pause();
                sAudioPlayer.Dispose();
            }
            return base.OnBackButtonPressed();
        }

        void OnImageTapped(object sender, EventArgs e)
        {
            if (!imageClicked)
            {
                imageClicked = true;

                // The tapped Image's own source is handed to the full-screen page.
                var showProductImage = new ProductImageFullScreenPage((sender as Xamarin.Forms.Image).Source);

                // Pushed modally on the app-wide navigation page and not awaited, so the tap
                // handler returns at once.
                App.AppNavigationPage.Navigation.PushModalAsync(showProductImage);
            }
        }
        public void OnScroll(object sender, ScrolledEventArgs e)
        {
        }

    }
}
