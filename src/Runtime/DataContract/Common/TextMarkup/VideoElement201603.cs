using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	/// <summary>
	/// Represents a video element.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
	public class VideoElement201603 : RunElement201603, IVideoElement, IHasUri, IHasOpacity, IHasStretch
	{
		/// <summary>
		/// Gets or sets the source name of the video.
		/// </summary>
		[DataMember]
		public string Source { get; set; }

		/// <summary>
		/// Gets or sets the width of the video.
		/// </summary>
		[DataMember]
		public string Width { get; set; }

		/// <summary>
		/// Gets or sets the height of the video.
		/// </summary>
		[DataMember]
		public string Height { get; set; }

		/// <summary>
		/// Gets the kind of the element.
		/// </summary>
		public override ElementKind201603 Kind => ElementKind201603.VideoControl;

		#region IHasOpacity implementation

		/// <summary>
		/// Gets or sets the opacity of this element.
		/// </summary>
		[DataMember]
		public double Opacity { get; set; }

		#endregion

		#region IHasStretch implementation

		/// <summary>
		/// Gets or sets how the video should be stretched.
		/// </summary>
		[DataMember]
		public Stretch Stretch { get; set; }

		#endregion

		#region IHasUri implementation

		/// <summary>
		/// Gets or sets the uri of this element.
		/// </summary>
		[DataMember]
		public string Uri { get; set; }

		#endregion
	}
}
