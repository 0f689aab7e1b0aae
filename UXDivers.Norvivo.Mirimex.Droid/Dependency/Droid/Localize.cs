using System;
using System.Globalization;
using System.Threading;
using UXDivers.Norvivo.Mirimex.Dependency.Droid;
using UXDivers.Norvivo.Mirimex.Managers;
using UXDivers.Norvivo.Mirimex.Resources;

[assembly: Xamarin.Forms.Dependency(typeof(Localize))]

namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
    public class Localize : ILocalize
    {
        /// <summary>
        /// Sets both the formatting culture and the resource culture, but only on the calling
        /// thread.
        /// </summary>
        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            Console.WriteLine("CurrentCulture set: " + ci.Name);
        }

        /// <summary>
        /// Turns the Android default locale into a .NET culture, first as it is, then by language
        /// only, then as English.
        /// </summary>
        public System.Globalization.CultureInfo GetCurrentCultureInfo()
        {
            string netLanguage = "en";
            
            var androidLocale = Java.Util.Locale.Default;
            // Java writes locales as "en_US" while .NET expects "en-US".
            netLanguage = AndroidToDotnetLanguage(androidLocale.ToString().Replace("_", "-"));
            System.Globalization.CultureInfo ci = null;
            try
            {
                ci = new System.Globalization.CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException e1)
            {
                // Android locale not valid .NET culture (eg. "en-ES" : English in Spain)
                // fallback to first characters, in this case "en"
                try
                {
                    var fallback = ToDotnetFallbackLanguage(new PlatformCulture(netLanguage));
                    System.Console.WriteLine(netLanguage + " failed, trying " + fallback + " (" + e1.Message + ")");
                    ci = new System.Globalization.CultureInfo(fallback);
                }
                catch (CultureNotFoundException e2)
                {
                    // Android language not valid .NET culture, falling back to English
                    System.Console.WriteLine(netLanguage + " couldn't be set, using 'en' (" + e2.Message + ")");
                    ci = new System.Globalization.CultureInfo("en");
                }
            }
            return ci;
        }
        // Java uses deprecated two char codes for Hebrew ('iw-IL'), Yiddish ('ji_001') and Indonesian ('in-ID') whereas .Net prefers the modern codes.
        // https://developer.android.com/reference/java/util/Locale.html
        string AndroidToDotnetLanguage(string androidLanguage)
        {
            System.Console.WriteLine("Android Language:" + androidLanguage);
            var windowsLanguage = androidLanguage;
            switch (androidLanguage)
            {
                // Malay is special case where couldn't use generalving fallbach of using sub-tag, e.g. en-JP -> en
                case "ms-BN":   // (Brunei Darussalam)
                case "ms-MY":  // (Malaysia)
                case "ms-SG":  // (Singapore)
                    windowsLanguage = "ms"; // Malay (Malaysia)
                    break;
                case "in-ID":   // Indonesian (Indonesia) - deprecated code in .NET from older Java (pre-1.7)
                    windowsLanguage = "id-ID"; // use the modern code
                    break;
                case "gsw-CH":   // Schwiizertüütsch (Swiss German) - not supported in iOS nor .NET
                    windowsLanguage = "de-CH"; // German (Switzerland)
                    break;
            }
            System.Console.WriteLine(".NET Language/Locale:" + windowsLanguage);
            return windowsLanguage;
        }
        /// <summary>
        /// Uses only the language part of the code, with "gsw" mapped to Swiss German as an
        /// exception for this app.
        /// </summary>
        string ToDotnetFallbackLanguage(PlatformCulture platCulture)
        {

            System.Console.WriteLine(".NET Fallback Language:" + platCulture.LanguageCode);

            var netLanguage = platCulture.LanguageCode; // use the first part of the identifier (two chars, usually);
            var hardCodedFallback = platCulture.LanguageCode; 

            switch (hardCodedFallback)
            {
                case "gsw":
                    netLanguage = "de-CH"; // equivelant to German (Switzerland) for this app
                    break;
            }
            System.Console.WriteLine(".NET Fallback Language/Locale:" + netLanguage + " (application-specific)");
            return netLanguage;
        }
    }
}
