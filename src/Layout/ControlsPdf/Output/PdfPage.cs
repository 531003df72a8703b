/*
 * Pairs a root control with its render state and keeps a link to the creator that owns it. Through
 * that link a page finds its own position and the creator's media cache.
 */
using System;
using System.Collections.Generic;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Layout.ControlsPdf.Output
{
    public class PdfPage
    {
        private readonly PdfCreator _owner;

        public PdfPage(PdfCreator owner)
        {
            _owner = owner;
        }

        public IBaseControl BaseControl { get; set; }
        public RenderState State { get; set; }

        /// <summary>
        /// Maximizes the texts.
        /// </summary>
        public void MaximizeTexts()
        {
            // Only roots that implement IHasMaximize are maximized; any other root is left
            // unchanged.
            var hasMax = this.BaseControl as IHasMaximize;
            if (hasMax != null)
            {
                hasMax.Maximize();
            }
        }

        public int PageIndex
        {
            // Searched in the owner's list on each call, so it follows later insertions; it is -1
            // if the page isn't in that list.
            get { return this._owner.Pages.IndexOf(this); }
        }

        public ICollection<MediaItem> ScanMediaItems()
        {
            return this._owner.MediaCache.DetermineMissingItems(this.BaseControl, null);
        }
    }
}
