/*
 * Downloads a tour zip for an id and language, saves it under the documents folder and extracts
 * it, reporting progress, installation, completion and errors through events. The caller runs Init
 * first, which clears every handler, resets the progress counter and disposes any earlier client.
 * Handlers are subscribed after that, and then DownloadPercorso starts the asynchronous request.
 * The completion callback writes and extracts the zip on a background task and raises the result
 * events on the UI thread through Device.BeginInvokeOnMainThread. AbortAllAsyncRequest cancels and
 * drops the current client.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using UXDivers.Norvivo.Mirimex;
using Xamarin.Forms;
using UXDivers.Norvivo.Mirimex.Dependency.Droid;
using UXDivers.Norvivo.Mirimex.Dependency;
using System.IO.Compression;
using System.Threading.Tasks;

[assembly: Dependency(typeof(ManagerDownloads_Droid))]

namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
    public class ManagerDownloads_Droid : IManagerDownloads
    {
        public event System.EventHandler<int> ChangeProgressPercentage;
        public event System.EventHandler DownloadComplete;
        public event System.EventHandler<string> ErrorDownload;
        public event System.EventHandler InstallazioneInCorso;
        /// <summary>
        /// Last percentage reported to listeners. Only Init resets it, so a second download without
        /// Init reports nothing until it passes the previous value.
        /// </summary>
        int CurrentProgress = 0;
        private WebClient webClient;

        public void Init()
        {
            ChangeProgressPercentage = null;
            ErrorDownload = null;
            DownloadComplete = null;
            InstallazioneInCorso = null;
            CurrentProgress = 0;

            AbortAllAsyncRequest();
            webClient = new WebClient();
        }

        /// <summary>
        /// Any exception from cancelling or disposing is swallowed, so this may be called whether
        /// or not a download is running.
        /// </summary>
        public void AbortAllAsyncRequest()
        {
            try
            {
                if (webClient != null)
                {
                    webClient.CancelAsync();
                    webClient.Dispose();
                    webClient = null;
                    System.GC.Collect();
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void DownloadPercorso(long idPercorso, string lang)
        {
            try
            {
                // For id 12 and language "it" this gives the folder perc_12_it and the file
                // perc_12_it.zip, fetched from CommonFunction.urlDownload followed by that name.
                var nameDirectoryZip = "perc_" + idPercorso  + "_" + lang;
                var nameZip = "perc_" + idPercorso + "_" + lang + ".zip";
                var fullPath = CommonFunction.urlDownload + nameZip;

                // Both working folders live under the documents folder: download holds the zip,
                // and percorsi holds one extracted folder per tour and language.
                var pathExternalStorage = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                var pathFileTemp = System.IO.Path.Combine(pathExternalStorage, "download");
                var pathDirectoryLocalExtract = System.IO.Path.Combine(pathExternalStorage, "percorsi");

                var FileZipLocalSave = System.IO.Path.Combine(pathFileTemp, nameZip);
                var DirZipLocalExtract = System.IO.Path.Combine(pathDirectoryLocalExtract, nameDirectoryZip);

                // A stale zip left by an earlier run is removed before downloading.
                if (!System.IO.Directory.Exists(pathFileTemp))
                {
                    System.IO.Directory.CreateDirectory(pathFileTemp);
                }
                else
                {
                    if (System.IO.File.Exists(FileZipLocalSave))
                    {
                        System.IO.File.Delete(FileZipLocalSave);
                    }
                }

                //directory che contiene tutti i musei scaricati
                if (!System.IO.Directory.Exists(pathDirectoryLocalExtract))
                {
                    System.IO.Directory.CreateDirectory(pathDirectoryLocalExtract);
                }
                //directory in cui è stato scompattato il museo scelto
                if (!System.IO.Directory.Exists(DirZipLocalExtract))
                {
                    System.IO.Directory.CreateDirectory(DirZipLocalExtract);
                }

                // The client from Init is disposed before this one replaces it.
                webClient?.Dispose();
                webClient = new WebClient();

                webClient.DownloadProgressChanged += (ob, eve) =>
                {
                    // Only steps of at least 2 points are reported. With 10 last reported, an
                    // event at 11 is skipped, and an event at 12 is reported and stored.
                    if (eve.ProgressPercentage - CurrentProgress >= 2)
                    {
                        CurrentProgress = eve.ProgressPercentage;
                        if (ChangeProgressPercentage != null)
                            ChangeProgressPercentage(this, eve.ProgressPercentage);
                    }
                };

                webClient.DownloadDataCompleted += async (ob, eve) =>
                {

                    try
                    {
                        // A cancelled download only frees the client and raises no event, so
                        // listeners are not told about it.
                        if (eve.Cancelled)
                        {
                            if (webClient != null)
                            {
                                webClient.Dispose();
                                webClient = null;
                                System.GC.Collect();
                            }
                            return;
                        }

                        if (eve.Error != null)
                        {
                            if (webClient != null)
                            {
                                webClient.Dispose();
                                webClient = null;
                                System.GC.Collect();
                            }
                            // Errors are raised on the UI thread, so handlers may touch the
                            // interface directly.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (ErrorDownload != null)
                                    ErrorDownload(this, eve.Error.Message);
                            });
                            return;
                        }
                        else
                        {


                            // InstallazioneInCorso fires before any file work begins, so the UI
                            // can show an installing state.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (InstallazioneInCorso != null)
                                    InstallazioneInCorso(this, new EventArgs());
                            });


                            System.GC.Collect();

                            // Waits one second after raising that event. The writing and
                            // extraction then run off the UI thread on a separate task, which
                            // yields whether installing succeeded.
                            await Task.Delay(1000);
                            var installato = await Task.Factory.StartNew(() =>
                            {
                                try
                                {
                                    if (System.IO.File.Exists(FileZipLocalSave))
                                    {
                                        System.IO.File.Delete(FileZipLocalSave);
                                    }
                                    // eve.Result holds the whole downloaded file in memory, and it
                                    // is written out in one call.
                                    byte[] arrayBytes = eve.Result;
                                    System.IO.File.WriteAllBytes(FileZipLocalSave, arrayBytes);
                                    // The installed tour is replaced only now that the new zip is
                                    // here; its folder is emptied because ExtractToDirectory throws
                                    // when a file already exists.
                                    System.IO.Directory.Delete(DirZipLocalExtract, true);
                                    ZipFile.ExtractToDirectory(FileZipLocalSave, DirZipLocalExtract);
                                    return true;
                                }
                                catch (Exception er)
                                {
                                    // A failure while writing or extracting is reported here and
                                    // yields false, so DownloadComplete is not raised.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (ErrorDownload != null)
                                            ErrorDownload(this, er.Message);
                                    });
                                    return false;
                                }


                            });

                            // Listeners get either ErrorDownload or DownloadComplete, never both.
                            if (installato)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    if (DownloadComplete != null)
                                        DownloadComplete(this, new EventArgs());
                                });
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        // Catches failures in the callback itself, outside the installing task,
                        // and reports them as errors.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (ErrorDownload != null)
                                ErrorDownload(this, ex.Message);
                        });
                    }
                };
                webClient.DownloadDataAsync(new System.Uri(fullPath));
            }
            catch (Exception ex)
            {
                // Synchronous failures before the request starts, such as folder creation or a
                // malformed URL, are reported and the client is dropped.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (ErrorDownload != null)
                        ErrorDownload(this, ex.Message);
                });
                AbortAllAsyncRequest();
            }

        }
    }
}
