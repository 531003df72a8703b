namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Summary description for DataSourceTypeEnum.
	/// </summary>
	public enum DataSourceTypeEnum
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown				= 0,
		/// <summary>
		/// Blaise Database
		/// </summary>
		Blaise				= 1,
		/// <summary>
		/// SQL Server database
		/// </summary>
		SQL					= 2,
		/// <summary>
		/// Oracle database
		/// </summary>
		Oracle				= 3,
		/// <summary>
		/// Access database
		/// </summary>
		Access				= 4,
		/// <summary>
		/// MySQL database
		/// </summary>
		MySQL				= 5,
		/// <summary>
		/// SQLite database
		/// </summary>
		SQLite				= 6,
		/// <summary>
		/// text file
		/// </summary>
		Text				= 7,
		/// <summary>
		/// XML file
		/// </summary>
		XML					= 8,
		/// <summary>
		/// another data format
		/// </summary>
		Other				= 9,
		/// <summary>
		/// PostgreSQL database
		/// </summary>
		PostgreSQL          = 10,
		/// <summary>
		/// Sybase database
		/// </summary>
		Sybase              = 11,
		/// <summary>
		/// WebService datasource
		/// </summary>
		BlaiseDataService   = 12,

		// Sources the other parts tell apart from those above
		SQLiteFile			= 13,
		SQLite_UNC			= 14,
		CSV					= 15,
		Excel				= 16,
		SQLServerLink		= 17,
		Bdbx				= 18,
		Bdix				= 19,
		GenericDBConnection	= 20,
		EasyODBC			= 21,
		JinMidas			= 22,
		Internal			= 23,
		DataInterface		= 24
	}// DataSourceTypeEnum
}// Assembly
