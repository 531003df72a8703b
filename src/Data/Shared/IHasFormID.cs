namespace PritaNor.Blaise.Data.Shared
{
	/// <summary>
	/// Information that has a FormID
	/// </summary>
	public interface IHasFormID
	{
		/// <summary>
		/// Null when no form number is assigned.
		/// </summary>
		int? FormID { get; set; }
	}
}
