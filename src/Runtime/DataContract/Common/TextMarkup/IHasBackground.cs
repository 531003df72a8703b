using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface of blocks that allow background.
    /// </summary>
    public interface IHasBackground : IHasGetBackground
    {
        /// <summary>
        /// Gets or sets the background of the block.
        /// </summary>
        Brush Background { get; set; }
    }
}
