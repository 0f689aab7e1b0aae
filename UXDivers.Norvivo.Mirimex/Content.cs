/*
 * Models a content item with nested sub-items, photo and audio lists, and display text. Only
 * IsSelectedOpera raises PropertyChanged, so bound views refresh when the selection changes but
 * not when other properties are reassigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Mirimex
{
    public class Content : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name. The handler is
        /// copied to a local so that the null check and the call use the same subscriber list.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] String propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
            {
                // Locks in case of multiple threads trying to raise the event
                lock (changed)
                {
                    changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }


        public long IdContent { get; set; }
        public long Codice { get; set; }
        public String Titolo { get; set; }
        public String Descrizione { get; set; }
        public List<Content> SubContent { get; set; }
        public List<MultimediaContent> ListFoto { get; set; }
        public List<MultimediaContent> ListAudio { get; set; }
        public String SubTitle { get; set; }

        public String IcoTipoContent { get; set; }

        bool isSelectedOpera;
        /// <summary>
        /// Indica che l'utente sta vedendo l'ultima opera detect
        /// </summary>
        public bool IsVisibleDettagli { get; set; }

        public bool IsSelectedOpera
        {
            get { return isSelectedOpera; }
            set
            {
                // Notifies only on a real change, so setting the same value again triggers no
                // refresh.
                if (value != isSelectedOpera)
                {
                    this.isSelectedOpera = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public MultimediaContent FirstFoto
        {
            get
            {
                if (ListFoto.Count > 0)
                {
                    return ListFoto.FirstOrDefault();
                }
                else
                {
                    // With no photos, an empty object whose fields are null still gives bindings
                    // to FirstFoto a non-null value.
                    return new MultimediaContent();
                }
            }
        }



    }
}
