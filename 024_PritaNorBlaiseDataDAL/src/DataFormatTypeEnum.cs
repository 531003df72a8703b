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
		/// Delimited text (e.g. CSV) and Excel data, as 027 names them
		/// </summary>
		Delimited			= 4,
		Excel				= 5,
		Xml					= XML
	}
}
