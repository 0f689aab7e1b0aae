/*
 * Sets up the app's localization, navigation root and update checks. On iOS and Android the device
 * culture is applied to the resources before the pages are built. A NavigationPage rooted at
 * MainRootPage becomes the main page. Start and resume trigger an update check on every platform,
 * but sleep does so only on iOS.
 */
using System.Globalization;
using UXDivers.Norvivo.Mirimex.Managers;
using UXDivers.Norvivo.Mirimex.Resources;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	public partial class App : Application
	{
		/// <summary>
		/// Assigned once in the constructor and is the same object as MainPage.
		/// </summary>
		public static NavigationPage AppNavigationPage;
		public static ContentViewModel CurrentContentViewModel;
		public App()
		{
			// Other platforms skip this and keep AppResources' default culture.
			if (Device.OS == TargetPlatform.iOS ||
				Device.OS == TargetPlatform.Android)
			{

				//Inizializzazione di AppResources come static cambia il valore le localizzazioni quando necessario
				CultureInfo ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
				AppResources.Culture = ci;
				DependencyService.Get<ILocalize>().SetLocale(ci);
			}

			InitializeComponent();
			AppNavigationPage = new NavigationPage(new MainRootPage());
			MainPage = AppNavigationPage;
			// The white bar text is set on the NavigationPage itself, so it covers every page
			// pushed onto it.
			MainPage.SetValue(NavigationPage.BarTextColorProperty, Color.White);
		}



		protected override void OnStart()
		{
			// Handle when your app starts

			base.OnStart();
			// A new ManagerPercorsi is created for each lifecycle event, and none is kept between
			// calls.
			ManagerPercorsi managerPercorsi = new ManagerPercorsi();
			managerPercorsi.RefreshCheckUpdate();
		}



		protected override void OnResume()
		{
			// Handle when your app resumes
			base.OnResume();
			ManagerPercorsi managerPercorsi = new ManagerPercorsi();
			managerPercorsi.RefreshCheckUpdate();

		}


		protected override void OnSleep()
		{	// Handle when your app sleeps
			base.OnSleep();
			if(Device.OS == TargetPlatform.iOS)
			{
				ManagerPercorsi managerPercorsi = new ManagerPercorsi();
				managerPercorsi.RefreshCheckUpdate();
			}
		}

	}
}
