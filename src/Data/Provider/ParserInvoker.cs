/*
 * Turns SQL command text into a statement object by passing it through one lexer and one parser
 * that all calls share, rebinding their input on each call.
 */
using Antlr.Runtime;
using PritaNor.Blaise.Data.SQLParser;

namespace PritaNor.Blaise.Data.Provider
{
  /// This class implements the parser invoker.
  internal static class ParserInvoker
  {
    // no need to expose the lexer and parser
    private static readonly BlaiseSQLParser parser = new BlaiseSQLParser(null);
    private static readonly BlaiseSQLLexer lexer = new BlaiseSQLLexer();

    internal static IStatement GetStatement(string commandText)
    {
      IStatement statement = null;

      try
      {
        // A new char stream and token stream are made for each call, so parsing starts fresh on
        // the given text.
        lexer.CharStream = new ANTLRStringStream(commandText);
        CommonTokenStream strm = new CommonTokenStream();
        strm.TokenSource = lexer;
        parser.TokenStream = strm;
        statement = parser.ParseStatement();
      }
      catch
      {
        throw;
      }

      return statement;
    }
  }
}
