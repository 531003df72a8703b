namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Summary description for FunctionTypeEnum.
	/// </summary>
	public enum FunctionTypeEnum
	{
		/// <summary>
		/// No function
		/// </summary>
		None			= 0,
		/// <summary>
		/// Max
		/// </summary>
		MAX				= 1,
		/// <summary>
		/// Min
		/// </summary>
		MIN				= 2,
		/// <summary>
		/// Sum
		/// </summary>
		SUM				= 3,
		/// <summary>
		/// Average
		/// </summary>
		AVG				= 4,
		/// <summary>
		/// Count
		/// </summary>
		COUNT			= 5,
		/// <summary>
		/// Standard Deviation
		/// </summary>
		STDDEV			= 6,
		/// <summary>
		/// Variance
		/// </summary>
		VAR				= 7

	}// FunctionTypeEnum
}// Assembly
