/*
 * Loads the full detail of one content item through a ManagerDB built from idPercorso and lang,
 * and registers itself in App.CurrentContentViewModel. SetSelectContent flags which sub-item
 * matches a photo and passes it to the detail page.
 */
using System;
using UXDivers.Norvivo.Mirimex.Managers;

namespace UXDivers.Norvivo.Mirimex
{
	public class ContentViewModel
    {
		ManagerDB _managerDB;

		ContentDetailPage _ContentDetailPage;
		/// <summary>
		/// Setta il current content a seconda della foto passata
		/// </summary>
		/// <param name="currentImage"></param>
		public void SetSelectContent(string currentImage)
	    {
			
			foreach (Content c in Content.SubContent)
	            {
	            // Matching is a substring test on the first photo's path, so several items can
	            // match; each is flagged and passed to the page, and the last match stays current.
	            if (c.FirstFoto.PathFile.Contains(currentImage))
	                {
	                c.IsSelectedOpera = true;
					_ContentDetailPage.SetCurrentContent(c);

	                }
	            else
	                {
	                c.IsSelectedOpera = false;
	                }

            	}
	    }
			

		public ContentViewModel(Content content,long idPercorso, string lang, ContentDetailPage contentView)
		{
			App.CurrentContentViewModel = this;
			
			_ContentDetailPage = contentView;			
			_managerDB = new ManagerDB (idPercorso, lang);

			Content contentInfo= _managerDB.GetContentDetail(content);

			this.Content = contentInfo;
		}
		public Content Content {get;private set;}
	}
}
