/*
 * Renders "expression not in (…)" around either a subselect or an expression list. The string
 * overloads wrap column names in Identifiers. The opening parenthesis sits in the keyword and the
 * closing one is a separate literal.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionNotIn : ConditionBase
    {
        public ConditionNotIn(string columnName, SelectStatementBase subselect)
            : this(new Identifier(columnName), subselect)
        { }

        public ConditionNotIn(IToken expression, SelectStatementBase subselect)
        {
            List.Add(expression);
            List.Add(new Keyword(" not in ("));
            List.Add(subselect);
            List.Add(new Literal(")"));
        }

        public ConditionNotIn(string columnName, ExpressionList list)
            : this(new Identifier(columnName), list)
        {
        }

        public ConditionNotIn(IToken expression, ExpressionList list)
        {
            List.Add(expression);
            List.Add(new Keyword(" not in ("));
            List.Add(list);
            List.Add(new Literal(")"));
        }
    }
}
