using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface to get the background of blocks that allow background.
    /// </summary>
    public interface IHasGetBackground
    {
        /// <summary>
        /// Returns the background of the block.
        /// </summary>
        /// <returns>The background of the block.</returns>
        IBrush GetBackground();
    }
}
