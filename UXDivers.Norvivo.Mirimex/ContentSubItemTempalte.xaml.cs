/*
 * Thumbnail view for one content item. Its image string and selected flag are two-way bindable
 * properties. Tapping the image passes the image string to the app's current content view model,
 * which selects that content.
 */
using System;

using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	public partial class ContentSubItemTempalte : ContentView
    {
        public static BindableProperty ImageProperty = BindableProperty.Create("Image", typeof(string), typeof(ContentSubItemTempalte), null, BindingMode.TwoWay);
        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public static BindableProperty  SelectedOperaProperty = BindableProperty.Create("SelectedOpera", typeof(bool), typeof(ContentSubItemTempalte), false, BindingMode.TwoWay);
        public bool SelectedOpera
        {
            get
            {
                // Colours and opacity are applied in this getter, so they change when the property
                // is read, not when SetValue stores a new value. Selected gives a gold strip and a
                // fully opaque thumbnail; otherwise the strip is dark and the thumbnail is at 40%
                // opacity.
                bool SelectedOpera = (bool)GetValue(SelectedOperaProperty);

                if (SelectedOpera)
                {
                    stkSelected.BackgroundColor = Color.FromHex("#be9d48");
                    imgOperaThumb.Opacity = 1;
                }
                else
                {
                    stkSelected.BackgroundColor = Color.FromHex("#131a23");
                    imgOperaThumb.Opacity = 0.4;
                }

                return SelectedOpera;
            }
            set
            {
                SetValue(SelectedOperaProperty, value);
            }
        }

        public ContentSubItemTempalte()
        {
            InitializeComponent();
        }

        void OnImageTapped(object sender, EventArgs e)
        {
            // With no current content view model, the tap does nothing.
            if (App.CurrentContentViewModel != null)
            {
                App.CurrentContentViewModel.SetSelectContent(Image);
            }
        }
    }
}
