/*
 * Holds app-wide values: a beacon timeout read from persisted settings, a settable app path and
 * two server URLs.
 */
using Plugin.Settings;
using System.Collections.Generic;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
    public static class CommonFunction
    {

        public static int GetTimeSecMaxBeacon()
        {
            // Seconds without a sighting before ManagerBeacon flags a beacon; 5 when the key was
            // never saved.
            return CrossSettings.Current.GetValueOrDefault("TimeSecMaxBeacon", 5);
        }

        public static string PathApp { get; set; }

        /// <summary>
        /// Url da chiamare per scaricare tutti i file
        /// </summary>
        public static string urlDownload = "http://content-server.example/ws_mobile_v2/down/";

        public static string urlSettingsPercorso = "http://content-server.example/ws_mobile_v2/settings_parcorsi.txt";
    }
}
