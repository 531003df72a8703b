using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	/// <summary>
	/// Represents the interface of the 'DateContract.Common.Actions'.'AudioControl' element.
	/// </summary>
	public interface IAudioElement
	{
		/// <summary>
		/// Gets or sets the source path/file of the audio.
		/// </summary>
		string Source { get; set; }

		/// <summary>
		/// Gets or sets the width of the audio control.
		/// </summary>
		string Width { get; set; }

		/// <summary>
		/// Gets or sets the height of the audio control. 
		/// </summary>
		string Height { get; set; }
	}
}
