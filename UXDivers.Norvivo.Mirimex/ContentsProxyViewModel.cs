/*
 * Builds the list of content items tied to the beacons the beacon manager reports, for a list page
 * that shows either the items or an overlay explaining why none appear. RefreshCommand and
 * TaskRefresh wait 800 ms on a background task, then rebuild the list on the main thread and raise
 * a change for ContentsList. Reading that property also updates the page's overlay, so each
 * rebinding refreshes both. The page is told the refresh ended even when loading failed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using System.Threading.Tasks;
using UXDivers.Norvivo.Mirimex.Managers;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
	public class ContentsProxyViewModel : INotifyPropertyChanged
    {
		
		ManagerDB _managerDB;


		bool isBusy;
		public bool IsBusy
		{		
			get { return isBusy; }
			set {
				if (isBusy == value)
					return;

				isBusy = value;
				RaisePropertyChanged();
			}
		}

		ICommand refreshCommand;

		public ICommand RefreshCommand
		{
			get
			{
				// Created on first access and reused afterwards.
				return refreshCommand ??
					(refreshCommand = new Command(() => { TaskRefresh();} ));
			}
		}


		ContentsProxyListPage _page;


		public Task TaskRefresh()
		{
			return Task.Factory.StartNew(() =>
			{
				// The wait blocks only the worker thread; IsBusy and the page are touched inside
				// BeginInvokeOnMainThread.
				Task.WaitAll(Task.Delay(800));
				Device.BeginInvokeOnMainThread(() =>
				{
					IsBusy = true;		
					// Errors are swallowed here so IsBusy is always reset and EndRefreshList still
					// runs.
					try
					{
						RefreshListContentFromBeacons();
					}
					catch{}
					IsBusy = false;										

					_page.EndRefreshList();
				});
				
			});
		}


		List<Content> _listContent=new List<Content>();

		public void RefreshListContentFromBeacons()
		{
			try
			{
				com.weltalio.art.ibeacon.ManagerBeacon.RemovedNotDetect();
			    List<com.weltalio.art.ibeacon.ManagerBeacon.cust_beacons>  listBeacons= com.weltalio.art.ibeacon.ManagerBeacon.GetAllBeacon();                
			    _listContent = _managerDB.GetAllContentDetail(listBeacons);
				
				
				// The literal must match the ContentsList property name, or bound views will not
				// re-read the list.
				RaisePropertyManualChanged("ContentsList");
			}
			catch{}
		}



		public ContentsProxyViewModel(long idPercorso, string lang,ContentsProxyListPage page )
		{
            _page=page;
			_managerDB = new ManagerDB (idPercorso, lang);

		}






		public List<Content> ContentsList 
		{
			get
			{
				// Bluetooth off always gives NoBT, whatever the list holds; with Bluetooth on, an
				// empty list gives NoContent and a non-empty one hides the overlay.
				if (CrossBluetoothLE.Current.State == BluetoothState.On) 
				{
					if (_listContent.Count > 0)
					{
						_page.RefreshLayerNoContent(TypeContentNoContentBT.Hidden);
					}
					else
					{
						_page.RefreshLayerNoContent(TypeContentNoContentBT.NoContent);						
					}

				}
				else
				{                   
					_page.RefreshLayerNoContent(TypeContentNoContentBT.NoBT);						
				}

				return _listContent;
			}
		
		}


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

	}

}
