namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Summary description for _DataFormatTypeEnum.
	/// </summary>
	public enum DataFormatTypeEnum
	{
		/// <summary>
		/// Unknown 
		/// </summary>
		Unknown		        = 0,
		/// <summary>
		/// Blaise format Database or Data Model
		/// </summary>
		Text			    = 1,
		/// <summary>
		/// XML format Data Model
		/// </summary>
		XML       			= 2,
		/// <summary>
		/// Relational Database
		/// </summary>
		RDBMS				= 3,
		/// <summary>
		/// Delimited text (e.g. CSV) and Excel data, as Data.GeneralDataInterface names them
		/// </summary>
		Delimited			= 4,
		Excel				= 5,
		Xml					= XML,

		// Kinds the data provider (Data.Provider) tells apart from the ones above
		Bdb = 6,
		Blax = 7,
		CompoundFile = 8,
		DataRecordSQL = 9,
		Internal = 10,
		Internal_4_8 = 11,
		MSAccess2007 = 12,
		PerRecordCaseSQL = 13
	}
}
