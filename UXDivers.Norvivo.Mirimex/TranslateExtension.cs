/*
 * A XAML markup extension that looks up Text in this assembly's AppResources and returns the
 * localized string, falling back to Text itself, or an empty string when Text is null. On Android
 * and iOS the culture comes from ILocalize; elsewhere ci stays null and the ResourceManager uses
 * the current UI culture.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Norvivo.Mirimex
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
		CultureInfo ci ;


		
		public TranslateExtension ()
		{
			if (Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.iOS)
			    ci = DependencyService.Get<ILocalize> ().GetCurrentCultureInfo ();			
		}

		const string ResourceId =  "UXDivers.Norvivo.Mirimex.Resources.AppResources";

		public string Text { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			
			
			if (Text == null)
				return ""; 		
			
			ResourceManager resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
			var translation = resmgr.GetString(Text, ci);
			if (translation == null)
				translation = Text; 		
			return translation;		  
		}
    }
}
