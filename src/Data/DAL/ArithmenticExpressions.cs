/*
 * Arithmetic expressions are token lists of the form operand, " op ", operand. Each subclass only
 * passes its operator symbol to the base constructor, and the result can be nested wherever an
 * IToken is accepted.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class AddExpression : ArithmeticExpression
    {
        public AddExpression(IToken expressionA, IToken expressionB) : base(expressionA, expressionB, "+")
        {
        }

        /// <summary>
        /// The cast selects the IToken constructor; without it this overload would resolve to
        /// itself.
        /// </summary>
        public AddExpression(Identifier identifier, IToken expressionB) : this((IToken)identifier, expressionB)
        {
        }
    }

    /// <summary>
    /// Base class for arithmetic expressions
    /// </summary>
    public abstract class ArithmeticExpression : IToken
    {
        TokenList _list = new TokenList();

        /// <summary>
        /// For example, AddExpression(a, b) stores three tokens: a, the keyword " + " and b.
        /// </summary>
        public ArithmeticExpression(IToken expressionA, IToken expressionB, string op)
        {
            List.Add(expressionA);
            List.Add(new Keyword(string.Format(" {0} ", op)));
            List.Add(expressionB);
        }

        public ArithmeticExpression(Identifier identifier, IToken expressionB, string op) : this((IToken)identifier, expressionB, op)
        {
        }

        protected TokenList List
        {
            get { return _list; }
        }

        TokenList IToken.GetList()
        {
            return _list;
        }

    }
}
