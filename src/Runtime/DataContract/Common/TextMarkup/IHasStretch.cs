using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	/// <summary>
	/// Represents the interface to support stretch.
	/// </summary>
	public interface IHasStretch
	{
		/// <summary>
		/// Gets or sets the stretch.
		/// </summary>
		Stretch Stretch { get; set; }
	}
}
