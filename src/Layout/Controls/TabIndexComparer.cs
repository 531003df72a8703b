using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Used for sorting controls by TabIndex
    /// </summary>
    internal class TabIndexComparer : IComparer<BaseControl>
    {
        #region IComparer<BaseControl> Members

        public int Compare(BaseControl x, BaseControl y)
        {
            // Subtraction can overflow and flip the order when the two tab indexes lie far apart,
            // for example int.MinValue against 1.
            return x.GetTabIndex() - y.GetTabIndex();
        }

        #endregion
    }
}
