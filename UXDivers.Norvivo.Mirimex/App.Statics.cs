using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace UXDivers.Norvivo.Mirimex
{
	public partial class App : Application
	{
		public static bool IsOpenDownloadPage=false;

		/// <summary>
		/// Both bounds are parsed with the invariant culture when the class is first used, as they
		/// are written in English whatever the device's language.
		/// </summary>
		public static DateTime MinimumDate = DateTime.Parse("Jan 1 2000", System.Globalization.CultureInfo.InvariantCulture);
		public static DateTime MaximumDate = DateTime.Parse("Dec 31 2050", System.Globalization.CultureInfo.InvariantCulture);
	}
}
