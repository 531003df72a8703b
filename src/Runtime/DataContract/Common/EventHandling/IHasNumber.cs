namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
	/// <summary>
	/// Represents the interface to support providing a number.
	/// </summary>
	public interface IHasNumber
	{
		/// <summary>
		/// Gets or sets the number.
		/// </summary>
		string Number { get; set; }
	}
}
