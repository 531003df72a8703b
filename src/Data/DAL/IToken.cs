namespace PritaNor.Blaise.Data.DAL
{
	/// <summary>
	/// Summary description for IToken.
	/// </summary>
	public interface IToken
	{
		/// <summary>
		/// Returns a TokenList of members of the class
		/// </summary>
		TokenList GetList();
	}// IToken
}// Assembly
