/*
 * Loads a blank page into the native web view when the MyWebView renderer is disposed, before the
 * base class tears the view down.
 */
using UXDivers.Norvivo.Mirimex;
using UXDivers.Norvivo.Mirimex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MyWebView), typeof(MyWebViewRenderer))]


namespace UXDivers.Norvivo.Mirimex.Droid
{
    public class MyWebViewRenderer : WebViewRenderer
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Skipped during finalization, or when no element or native view is attached.
                if (Element != null && Control != null)
                {
                    Control.LoadUrl("about:blank");
                }
            }
            base.Dispose(disposing);
        }
    }
}
