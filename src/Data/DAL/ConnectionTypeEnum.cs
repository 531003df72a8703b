namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Summary description for ConnectionTypeEnum.
	/// </summary>
	public enum ConnectionTypeEnum
	{
		/// <summary>
		/// Odbc driver
		/// </summary>
		Odbc				= 0,
		/// <summary>
		/// OleDb driver
		/// </summary>
		OleDb				= 1,
		/// <summary>
		/// .Net Managed Provider driver
		/// </summary>
		Managed				= 2
	}// ConnectionTypeEnum
}// Assembly
