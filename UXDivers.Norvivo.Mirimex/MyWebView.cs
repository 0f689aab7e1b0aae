/*
 * WebView subtype with no added behaviour, usable as a distinct type.
 */
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
    public class MyWebView : WebView
    {
        public MyWebView()
        {
            
        }
    }
}
