using System;

namespace PritaNor.Blaise.Data.SQLParser
{
	/// <summary>
	/// The root of a parsed statement, as returned by BlaiseSQLParser.ParseStatement.
	/// </summary>
	public interface IStatement : INode
	{
	}
}
