/*
 * Renders "A <= B". String arguments are column names wrapped in Identifiers, and every overload
 * delegates to the two-token constructor, which adds the three tokens.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionSmallerOrEqual : ConditionBase
    {
        public ConditionSmallerOrEqual(string columnNameA, string columnNameB) : this(new Identifier(columnNameA), new Identifier(columnNameB))
        { }

        public ConditionSmallerOrEqual(string columnNameA, IToken expressionB) : this(new Identifier(columnNameA), expressionB)
        { }

        public ConditionSmallerOrEqual(IToken expressionA, string columnNameB) : this(expressionA, new Identifier(columnNameB))
        { }

        public ConditionSmallerOrEqual(IToken expressionA, IToken expressionB)
        {
            List.Add(expressionA);
            List.Add(new Keyword(" <= "));
            List.Add(expressionB);
        }
    }
}
