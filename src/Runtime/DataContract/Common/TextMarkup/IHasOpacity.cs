namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	/// <summary>
	/// Represents the interface to support opacity.
	/// </summary>
	public interface IHasOpacity
	{
		/// <summary>
		/// Gets or sets the opacity.
		/// </summary>
		double Opacity { get; set; }
	}
}
