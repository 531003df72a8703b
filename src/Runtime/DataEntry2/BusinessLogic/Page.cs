/*
 * Holds a page's control container together with a render state created for it, and collects the
 * system texts of that control.
 */
using System.Collections.Generic;

using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    internal class Page
    {
        /// <summary>
        /// The render state is created here and has a private setter, so it is never null and stays
        /// the same object for the page's lifetime.
        /// </summary>
        public Page()
        {
            this.RenderState = new RenderState();
        }

        public ControlContainer Control
        {
            get;
            set;
        }

        public RenderState RenderState
        {
            get;
            private set;
        }

        /// <summary>
        /// Each call returns a new list, which is empty when no control is set.
        /// </summary>
        public IList<ISystemText> GetSystemTexts()
        {
            var texts = new List<ISystemText>();
            if (this.Control != null)
            {
                this.Control.AddSystemtexts(texts);
            }
            return texts;
        }
    }
}
