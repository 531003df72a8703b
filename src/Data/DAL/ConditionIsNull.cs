/*
 * Renders "expression is null" from two keywords, first wrapping a bare column name in an
 * Identifier.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionIsNull : ConditionBase
    {
        public ConditionIsNull(string columnName) : this(new Identifier(columnName))
        { }

        public ConditionIsNull(IToken expression)
        {
            List.Add(expression);
            List.Add(new Keyword(" is"));
            List.Add(new Keyword(" null"));
        }
    }
}
