/*
 * Renders "A like B". Each string argument is treated as a column name and wrapped in an
 * Identifier, so a literal pattern must be passed as an IToken such as a Constant.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionLike : ConditionBase
    {
        public ConditionLike(string columnNameA, string columnNameB)
            : this(new Identifier(columnNameA), new Identifier(columnNameB))
        { }

        public ConditionLike(string columnNameA, IToken expressionB)
            : this(new Identifier(columnNameA), expressionB)
        { }

        public ConditionLike(IToken expressionA, string columnNameB)
            : this(expressionA, new Identifier(columnNameB))
        { }

        public ConditionLike(IToken expressionA, IToken expressionB)
        {
            List.Add(expressionA);
            List.Add(new Keyword(" like "));
            List.Add(expressionB);
        }
    }
}
