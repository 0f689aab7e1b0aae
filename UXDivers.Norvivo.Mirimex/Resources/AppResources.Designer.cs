namespace UXDivers.Norvivo.Mirimex.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un associato, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UXDivers.Norvivo.Mirimex.Resources.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string strAlertDescInterrompiDown {
            get {
                return ResourceManager.GetString("strAlertDescInterrompiDown", resourceCulture);
            }
        }
        
        public static string strAlertDescNoConnection {
            get {
                return ResourceManager.GetString("strAlertDescNoConnection", resourceCulture);
            }
        }
        
        public static string strAlertTitleInterrompiDown {
            get {
                return ResourceManager.GetString("strAlertTitleInterrompiDown", resourceCulture);
            }
        }
        
        public static string strAlertTitleNoConnection {
            get {
                return ResourceManager.GetString("strAlertTitleNoConnection", resourceCulture);
            }
        }
        
        public static string strApprofondimenti {
            get {
                return ResourceManager.GetString("strApprofondimenti", resourceCulture);
            }
        }
        
        public static string strAttendiSecondi {
            get {
                return ResourceManager.GetString("strAttendiSecondi", resourceCulture);
            }
        }
        
        public static string strAttiva {
            get {
                return ResourceManager.GetString("strAttiva", resourceCulture);
            }
        }
        
        public static string strAudioGuida {
            get {
                return ResourceManager.GetString("strAudioGuida", resourceCulture);
            }
        }
        
        public static string strAvvicinatiOperaPerInfo {
            get {
                return ResourceManager.GetString("strAvvicinatiOperaPerInfo", resourceCulture);
            }
        }
        
        public static string strButtonAnnulla {
            get {
                return ResourceManager.GetString("strButtonAnnulla", resourceCulture);
            }
        }
        
        public static string strCancella {
            get {
                return ResourceManager.GetString("strCancella", resourceCulture);
            }
        }
        
        public static string strDataApertura {
            get {
                return ResourceManager.GetString("strDataApertura", resourceCulture);
            }
        }
        
        public static string strDescrizioneWiFi {
            get {
                return ResourceManager.GetString("strDescrizioneWiFi", resourceCulture);
            }
        }
        
        public static string strDownloadInCorso {
            get {
                return ResourceManager.GetString("strDownloadInCorso", resourceCulture);
            }
        }
        
        public static string striButtonContinua {
            get {
                return ResourceManager.GetString("striButtonContinua", resourceCulture);
            }
        }
        
        public static string strIndirizzo {
            get {
                return ResourceManager.GetString("strIndirizzo", resourceCulture);
            }
        }
        
        public static string strInglese {
            get {
                return ResourceManager.GetString("strInglese", resourceCulture);
            }
        }
        
        public static string strIniziaPercorso {
            get {
                return ResourceManager.GetString("strIniziaPercorso", resourceCulture);
            }
        }
        
        public static string strInserisciNumOpera {
            get {
                return ResourceManager.GetString("strInserisciNumOpera", resourceCulture);
            }
        }
        
        public static string strInstallazioneInCorso {
            get {
                return ResourceManager.GetString("strInstallazioneInCorso", resourceCulture);
            }
        }
        
        public static string strIntroduzione {
            get {
                return ResourceManager.GetString("strIntroduzione", resourceCulture);
            }
        }
        
        public static string strItaliano {
            get {
                return ResourceManager.GetString("strItaliano", resourceCulture);
            }
        }
        
        public static string strLaBasilica {
            get {
                return ResourceManager.GetString("strLaBasilica", resourceCulture);
            }
        }
        
        public static string strModalitaVicinoTe {
            get {
                return ResourceManager.GetString("strModalitaVicinoTe", resourceCulture);
            }
        }
        
        public static string strMsgPushBenvenuto {
            get {
                return ResourceManager.GetString("strMsgPushBenvenuto", resourceCulture);
            }
        }
        
        public static string strNo {
            get {
                return ResourceManager.GetString("strNo", resourceCulture);
            }
        }
        
        public static string strNomeApp {
            get {
                return ResourceManager.GetString("strNomeApp", resourceCulture);
            }
        }
        
        public static string strNomeMostra {
            get {
                return ResourceManager.GetString("strNomeMostra", resourceCulture);
            }
        }
        
        public static string strNonChiudereApp {
            get {
                return ResourceManager.GetString("strNonChiudereApp", resourceCulture);
            }
        }
        
        public static string strOpera {
            get {
                return ResourceManager.GetString("strOpera", resourceCulture);
            }
        }
        
        public static string strOpere {
            get {
                return ResourceManager.GetString("strOpere", resourceCulture);
            }
        }
        
        public static string strOpereCorrelate {
            get {
                return ResourceManager.GetString("strOpereCorrelate", resourceCulture);
            }
        }
        
        public static string strParPietraCinq {
            get {
                return ResourceManager.GetString("strParPietraCinq", resourceCulture);
            }
        }
        
        public static string strParPietraDue {
            get {
                return ResourceManager.GetString("strParPietraDue", resourceCulture);
            }
        }
        
        public static string strParPietraQuat {
            get {
                return ResourceManager.GetString("strParPietraQuat", resourceCulture);
            }
        }
        
        public static string strParPietraTre {
            get {
                return ResourceManager.GetString("strParPietraTre", resourceCulture);
            }
        }
        
        public static string strParPietraUno {
            get {
                return ResourceManager.GetString("strParPietraUno", resourceCulture);
            }
        }
        
        public static string strPresentazione {
            get {
                return ResourceManager.GetString("strPresentazione", resourceCulture);
            }
        }
        
        public static string strScarica {
            get {
                return ResourceManager.GetString("strScarica", resourceCulture);
            }
        }
        
        public static string strScaricaLingua {
            get {
                return ResourceManager.GetString("strScaricaLingua", resourceCulture);
            }
        }
        
        public static string strScaricati {
            get {
                return ResourceManager.GetString("strScaricati", resourceCulture);
            }
        }
        
        public static string strSi {
            get {
                return ResourceManager.GetString("strSi", resourceCulture);
            }
        }
        
        public static string strTitoloListaPercorsi {
            get {
                return ResourceManager.GetString("strTitoloListaPercorsi", resourceCulture);
            }
        }
        
        public static string strTitoloPageListaPercorsi {
            get {
                return ResourceManager.GetString("strTitoloPageListaPercorsi", resourceCulture);
            }
        }
        
        public static string strTitoloPageWiFi {
            get {
                return ResourceManager.GetString("strTitoloPageWiFi", resourceCulture);
            }
        }
        
        public static string strTutte {
            get {
                return ResourceManager.GetString("strTutte", resourceCulture);
            }
        }
        
        public static string strVicinoTe {
            get {
                return ResourceManager.GetString("strVicinoTe", resourceCulture);
            }
        }
    }
}
