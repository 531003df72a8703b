/*
 * Renders "expression is not null", first wrapping a bare column name in an Identifier.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionIsNotNull : ConditionBase
    {
        public ConditionIsNotNull(string columnName) : this(new Identifier(columnName))
        { }

        public ConditionIsNotNull(IToken expression)
        {
            List.Add(expression);
            List.Add(new Keyword(" is not null"));
        }
    }
}
