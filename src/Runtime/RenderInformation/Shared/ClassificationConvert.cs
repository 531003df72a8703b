namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections.Generic;

    using Layout.RenderInformation;

    using Runtime.DataContract.Classification;

    /// <summary>
    /// The classification convert.
    /// </summary>
    public static class ClassificationConvert
    {
        /// <summary>
        /// Converts the specified item.
        /// </summary>
        /// <returns>
        /// The <see cref="ClassificationItem"/>.
        /// </returns>
        /// <param name='item'>
        /// Item.
        /// </param>
        public static Layout.RenderInformation.ClassificationItem Convert(Runtime.DataContract.Classification.ClassificationItem item)
        {
            // A null item maps to null rather than an empty item, so a missing child stays missing
            // in the layout tree.
            if (item == null)
            {
                return null;
            }

            // Items recurses through the list overload, so the whole subtree is copied; depth is
            // bounded only by the source tree.
            return new Layout.RenderInformation.ClassificationItem
            {
                Header = item.Header,
                Code = item.Code,
                Items = Convert(item.Items)
            };
        }

        /// <summary>
        /// Convert the specified items.
        /// </summary>
        /// <returns>
        /// The <see cref="IList"/>.
        /// </returns>
        /// <param name='items'>
        /// Items.
        /// </param>
        public static IList<Layout.RenderInformation.ClassificationItem> Convert(IEnumerable<Runtime.DataContract.Classification.ClassificationItem> items)
        {
            // Null stays null, while an empty sequence yields an empty list, so callers can tell
            // the two apart.
            if (items == null)
            {
                return null;
            }

            List<Layout.RenderInformation.ClassificationItem> result = new List<Layout.RenderInformation.ClassificationItem>();
            foreach (Runtime.DataContract.Classification.ClassificationItem item in items)
            {
                // A null entry in the sequence is kept as a null element, so the result always has
                // the same count and order as the input.
                result.Add(Convert(item));
            }

            return result;
        }
    }
}
