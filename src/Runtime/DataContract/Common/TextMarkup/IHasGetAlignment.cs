using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface to access the alignment of a block.
    /// </summary>
    public interface IHasGetAlignment
    {
        /// <summary>
        /// Returns the logical alignment of the block. It cascades the value up the parent chain.
        /// </summary>
        /// <returns>The logical alignment of the block or null.</returns>
        HorizontalAlignment? GetAlignment();
    }
}
