/*
 * Exposes LinguaPercorso items in two groups, one filled from GetPercorsiScaricati and one from
 * GetPercorsiDaScaricare, titled with the strScaricati and strScarica resource strings.
 * PercorsiList builds a fresh collection with a new ManagerPercorsi on every read, so Refresh only
 * has to raise a change for that property to make bound views rebuild.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UXDivers.Norvivo.Mirimex.Managers;

namespace UXDivers.Norvivo.Mirimex
{
	public class PercorsiViewModel:INotifyPropertyChanged
    {


		#region INotifyPropertyChanged Implementation
		public event PropertyChangedEventHandler PropertyChanged;
		private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				lock (handler) 
					handler(this, new PropertyChangedEventArgs(propertyName));				
			}
		}

		private void RaisePropertyManualChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				lock (handler)
					handler(this, new PropertyChangedEventArgs(propertyName));
				
			}
		}
		#endregion

		/// <summary>
		/// Refresh the list percorso
		/// </summary>
		public void Refresh()
		{
			// The literal must match the PercorsiList property name.
			RaisePropertyManualChanged ("PercorsiList");
		}

		public  ObservableCollection<GroupedPercorsiModel> PercorsiList
		{
			get
			{
				ObservableCollection<GroupedPercorsiModel> list = new ObservableCollection <GroupedPercorsiModel> ();

				GroupedPercorsiModel GroupDownload = new GroupedPercorsiModel { LongName=UXDivers.Norvivo.Mirimex.Resources.AppResources.strScaricati, ShortName = "" };
				GroupedPercorsiModel GroupToDownload = new GroupedPercorsiModel { LongName=UXDivers.Norvivo.Mirimex.Resources.AppResources.strScarica, ShortName = "" };
				ManagerPercorsi managerPercorsi = new ManagerPercorsi();

				foreach (LinguaPercorso lingua in managerPercorsi.GetPercorsiScaricati ().ListLingue)
				{
					GroupDownload.Add (lingua);
				}
				foreach (LinguaPercorso lingua in managerPercorsi.GetPercorsiDaScaricare().ListLingue)
				{
					GroupToDownload.Add (lingua);
				}



				// Empty groups are left out, so the result holds zero, one or two groups; when
				// both have items, the strScaricati group comes first.
				if (GroupDownload.Count > 0) 
				{
					list.Add (GroupDownload);
				}
				if (GroupToDownload.Count > 0) 
				{
					list.Add (GroupToDownload);
				}

				return list;

			}
		}
    }
}
