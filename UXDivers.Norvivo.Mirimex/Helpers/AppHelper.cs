/*
 * Process-wide static holders for screen size in units and pixels, and density (default 1).
 */
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex.Helpers 
{
	public static class AppHelper
	{		
		public static Size ScreenSize { get; set; }
		public static Size ScreenSizePX { get; set; }

		public static float Density = 1.0f;

	}
}
