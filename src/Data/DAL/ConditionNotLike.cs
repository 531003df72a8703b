/*
 * Renders "A not like B". Each string argument is treated as a column name and wrapped in an
 * Identifier, so a literal pattern must be passed as an IToken such as a Constant.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionNotLike : ConditionBase
    {
        public ConditionNotLike(string columnNameA, string columnNameB)
            : this(new Identifier(columnNameA), new Identifier(columnNameB))
        { }

        public ConditionNotLike(string columnNameA, IToken expressionB)
            : this(new Identifier(columnNameA), expressionB)
        { }

        public ConditionNotLike(IToken expressionA, string columnNameB)
            : this(expressionA, new Identifier(columnNameB))
        { }

        public ConditionNotLike(IToken expressionA, IToken expressionB)
        {
            List.Add(expressionA);
            List.Add(new Keyword(" not like "));
            List.Add(expressionB);
        }
    }
}
