using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// An item part of a <see cref="ClassificationMenu"/>.
    /// </summary>
    public class ClassificationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationItem"/> class.
        /// </summary>
        public ClassificationItem()
        {
        }

        /// <summary>
        /// The header of the item.
        /// </summary>        
        public string Header { get; set; }
        
        /// <summary>
        /// The code of the item.
        /// </summary>
        public string Code { get; set; }
       
        /// <summary>
        /// A value indicating whether the item has sub
        /// items.
        /// </summary>
        public Boolean HasChildren
        {
            get
            {
                // Only a null Items list means no children. An empty list still reports
                // HasChildren as true.
                return Items != null;
            }
        }
        
        /// <summary>
        /// The sub items of this item.
        /// </summary>
        public IList<ClassificationItem> Items { get; set; }
    }
}
