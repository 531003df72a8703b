namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Summary description for JoinEnum.
	/// </summary>
	public enum JoinTypes : byte
	{
		/// <summary>
		/// Inner Join
		/// </summary>
		Inner,
		/// <summary>
		/// Left Join
		/// </summary>
		Left,
		/// <summary>
		/// Right Join
		/// </summary>
		Right,
		/// <summary>
		/// Full Join
		/// </summary>
		Full
	}// JoinTypes
}// Assembly
