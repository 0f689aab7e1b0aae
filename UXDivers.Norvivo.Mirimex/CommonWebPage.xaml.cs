/*
 * Loads a given address into a web view and uses a given name as the page title. A loading label
 * is shown while the web view is navigating and hidden once navigation finishes.
 */
using Xamarin.Forms;
namespace UXDivers.Norvivo.Mirimex
{
    public partial class CommonWebPage : ContentPage
    {
        public CommonWebPage()
        {
            InitializeComponent();
        }

        public CommonWebPage(string url, string namePage)
        {
            InitializeComponent();

            // The URL string converts implicitly to a web view source.
            wvPage.Source = url;
            this.Title = namePage;

        }

        void webOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            this.LoadingLabelCommon.IsVisible = true;
        }

        void webOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            this.LoadingLabelCommon.IsVisible = false; 
        }


    }
}
