using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the interface of the 'DataContract.Common.TextMarkup'.'LineElement' element. 
    /// </summary>
    public interface ILineElement : IShapeElement
    {
        /// <summary>
        /// Gets or sets an enumeration of the directions of a shape in the horizontal or vertical orientation.
        /// </summary>
        Orientation Orientation { get; set; }
    }   
}
