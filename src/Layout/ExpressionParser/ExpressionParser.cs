/*
 * Turns expression text into expression trees by building a new ANTLR lexer and parser for each
 * call. The three methods differ only in which parser entry rule they invoke, and no state is
 * shared between calls.
 */
using Antlr.Runtime;

using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Shared.Parsing;

namespace PritaNor.Blaise.Layout.ExpressionParser
{
	public static class ExpressionParser
	{
        public static Expression ParseBooleanExpression( string text)
        {
            // Null or empty text returns null without parsing, so callers must handle a null
            // result; whitespace-only text still reaches the parser.
            if( string.IsNullOrEmpty(text) == true )
            {
                return null;
            }
            // The text goes into a CaseInsensitiveStringStream, then the lexer, then a token
            // stream, then the parser.
            BlaiseExpressionsParser theParser = new BlaiseExpressionsParser( new CommonTokenStream( new BlaiseExpressionsLexer( new CaseInsensitiveStringStream( text ) ) ) );
            return theParser.ParseBooleanExpression();
        }

        public static ConditionalExpression ParseConditionalExpression( string text)
        {
            if( string.IsNullOrEmpty(text) == true )
            {
                return null;
            }
            BlaiseExpressionsParser theParser = new BlaiseExpressionsParser( new CommonTokenStream( new BlaiseExpressionsLexer( new CaseInsensitiveStringStream( text ) ) ) );
            return theParser.ParseConditionalExpression();
        }        

        public static Expression ParseExpression( string text)
        {
            if( string.IsNullOrEmpty(text) == true )
            {
                return null;
            }
            BlaiseExpressionsParser theParser = new BlaiseExpressionsParser( new CommonTokenStream( new BlaiseExpressionsLexer( new CaseInsensitiveStringStream( text ) ) ) );
            return theParser.ParseExpression();
        }
	}
}
