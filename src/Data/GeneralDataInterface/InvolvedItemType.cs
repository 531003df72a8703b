namespace PritaNor.Blaise.Data.GeneralDataInterface
{
	/// <summary>
	/// The type of item involved in a validation message.
	/// </summary>
	public enum InvolvedItemType
	{
		/// <summary>
		/// The unknown.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// The data interface.
		/// </summary>
		DataInterface = 1,

		/// <summary>
		/// The connection.
		/// </summary>
		Connection = 2,

		/// <summary>
		/// The table.
		/// </summary>
		Table = 3,

		/// <summary>
		/// The column.
		/// </summary>
		Column = 4,

		/// <summary>
		/// The index.
		/// </summary>
		Index = 5,
	}
}
