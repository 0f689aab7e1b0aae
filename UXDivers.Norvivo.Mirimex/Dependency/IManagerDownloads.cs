/*
 * Download contract for one route in one language: progress percentages, installation, error text
 * and completion arrive through events, and enumStateDownload names the three states.
 */
using System;


namespace UXDivers.Norvivo.Mirimex.Dependency
{
	public enum enumStateDownload
	{
		Downloading= 1,
		Downloaded = 2,
		Error = 3
	}

	public interface IManagerDownloads
	{
		event EventHandler<int> ChangeProgressPercentage;

		event EventHandler InstallazioneInCorso;

		event EventHandler<string> ErrorDownload;

		event EventHandler DownloadComplete;

		void Init ();

		void DownloadPercorso (long idPercorso, string lang);

		void AbortAllAsyncRequest();

	}
}
