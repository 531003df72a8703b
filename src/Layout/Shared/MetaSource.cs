namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// The source of meta data used for filling a FormatInfoInstruction.
	/// </summary>
	public enum MetaSource
	{
		/// <summary>
		/// The meta source was the group table.
		/// </summary>
		Group,

		/// <summary>
		/// The meta source was the block field table.
		/// </summary>
		BlockField
	}
}
