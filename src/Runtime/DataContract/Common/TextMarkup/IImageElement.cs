using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	/// <summary>
	/// Represents the interface of the 'DateContract.Common.Actions'.'ImageElement' element.
	/// </summary>
	public interface IImageElement
	{
		/// <summary>
		/// Gets or sets the source path/file of the image.
		/// </summary>
		string Source { get; set; }

		/// <summary>
		/// Gets or sets the width of the image
		/// </summary>
		string Width { get; set; }

		/// <summary>
		/// Gets or sets the height of the image. 
		/// </summary>
		string Height { get; set; }
	}
}
