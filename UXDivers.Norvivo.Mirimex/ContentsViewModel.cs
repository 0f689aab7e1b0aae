/*
 * Supplies content items from a ManagerDB built from idPercorso and lang, filtered by a code.
 * Search stores the code and raises a change for ContentsList, whose getter queries the database
 * again on every read and sets IsVisibleLayerNoContent from the result's size. SearchFromCodice
 * fetches a single item by code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using UXDivers.Norvivo.Mirimex.Managers;

namespace UXDivers.Norvivo.Mirimex
{
	public class ContentsViewModel : INotifyPropertyChanged
    {
		ManagerDB _managerDB;
		public ContentsViewModel(long idPercorso, string lang)
		{
			_managerDB = new ManagerDB (idPercorso, lang);

		}

		string searchCodice="";
		 public void Search(string cod)
		 {
			searchCodice = cod;
			RaisePropertyManualChanged ("ContentsList");
		 }

		public Content SearchFromCodice(string codice)
		{
			Content content=null;

			try
			{
				// Null, empty or whitespace-only codes return null without a query; a failing
				// lookup also yields null, and only the first match is returned.
				if (codice!=null && codice.Trim() != "")
				{
					content= _managerDB .GetAllContentDetail(codice.Trim() ).FirstOrDefault ();
				}
			
			}
			catch{}
	        return content;

		}

		bool isVisibleLayerNoContent;
		public bool IsVisibleLayerNoContent {
			get {
				return isVisibleLayerNoContent;
			}

			set {
				// Notifies only when the value flips, so repeated reads of ContentsList with the
				// same outcome raise nothing.
				if (value != isVisibleLayerNoContent) {
					isVisibleLayerNoContent = value;
					RaisePropertyChanged ("IsVisibleLayerNoContent");
				}
				
			}
		}

		public List<Content> ContentsList 
		{
			get
			{   
				List <Content> list =_managerDB.GetAllContentDetail(searchCodice );

				if (list.Count <= 0) 
				{
					IsVisibleLayerNoContent = true;					
				} 
				else
				{
					IsVisibleLayerNoContent = false;
				}
				return list;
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
