/*
 * Registers a LongLabel renderer that keeps the custom font lookup and allows up to 1000 lines of
 * text.
 */
[assembly: Xamarin.Forms.ExportRenderer(typeof(UXDivers.Norvivo.Mirimex.LongLabel), typeof(UXDivers.Norvivo.Mirimex.Droid.LongLabelRenderer))]

namespace UXDivers.Norvivo.Mirimex.Droid
{
    public class LongLabelRenderer : CustomFontLabelRenderer
    {
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            // Control exists only after the base call creates it.
            Control.SetMaxLines(1000);
        }
    }
}
