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
		Full,

		// The names the other parts use for the joins above; a join without a type is inner
		LeftOuterJoin = Left,
		UndefinedJoinType = Inner
	}// JoinTypes
}// Assembly
