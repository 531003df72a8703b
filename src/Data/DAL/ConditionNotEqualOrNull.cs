/*
 * Renders "(A <> B or A is null )", so rows where A is null also match; "<>" alone would drop them
 * because a comparison with null is unknown. The same A token is added twice, once per test. The
 * outer parentheses stop the "or" from mixing with surrounding and/or terms.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionNotEqualOrNull : ConditionBase
    {
        public ConditionNotEqualOrNull(string columnNameA, string columnNameB) : this(new Identifier(columnNameA), new Identifier(columnNameB))
        { }

        public ConditionNotEqualOrNull(string columnNameA, IToken expressionB) : this(new Identifier(columnNameA), expressionB)
        { }

        public ConditionNotEqualOrNull(IToken expressionA, string columnNameB) : this(expressionA, new Identifier(columnNameB))
        { }

        public ConditionNotEqualOrNull(IToken expressionA, IToken expressionB)
        {
            List.Add(new Literal("("));
            List.Add(expressionA);
            List.Add(new Keyword(" <> "));
            List.Add(expressionB);
            List.Add(new Keyword(" or "));
            List.Add(expressionA);
            List.Add(new Keyword(" is null "));
            List.Add(new Literal(")"));
        }
    }
}
