namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	/// <summary>
	/// Represents the interface to support a target.
	/// </summary>
	public interface IHasTarget
	{
		/// <summary>
		/// Gets or sets the target.
		/// </summary>
		string Target { get; set; }
	}
}
