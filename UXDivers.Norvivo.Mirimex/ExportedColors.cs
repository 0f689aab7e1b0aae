/*
 * Exposes two fixed, fully opaque Xamarin.Forms colors as static read-only fields for shared use.
 */
namespace UXDivers.Norvivo.Mirimex
{
    using Xamarin.Forms;

    public static class ExportedColors
    {
        public static readonly Color AccentColor = Color.FromRgba(0xda, 0x12, 0x5f, 0xFF);
        public static readonly Color InverseTextColor = Color.FromRgba(0xFF, 0xFF, 0xFF, 0xFF);
    }
}
