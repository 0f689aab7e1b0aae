using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace UXDivers.Norvivo.Mirimex
{
	public partial class App : Application
	{
		public static bool IsOpenDownloadPage=false;

		/// <summary>
		/// Both bounds are parsed with the current culture when the class is first used.
		/// </summary>
		public static DateTime MinimumDate = DateTime.Parse("Jan 1 2000");
		public static DateTime MaximumDate = DateTime.Parse("Dec 31 2050");
	}
}
