/*
 * Renders "expression in (…)", where the parentheses enclose either a subselect statement or an
 * expression list. The string overloads first wrap the column name in an Identifier.
 */
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionIn : ConditionBase
    {
        public ConditionIn(string columnName, SelectStatementBase subselect)
            : this(new Identifier(columnName), subselect)
        { }

        public ConditionIn(IToken expression, SelectStatementBase subselect)
        {
            List.Add(expression);
            // The opening parenthesis is part of the keyword and the closing one is a separate
            // literal. This keeps the pair balanced for both forms.
            List.Add(new Keyword(" in ("));
            List.Add(subselect);
            List.Add(new Literal(")"));
        }

        public ConditionIn(string columnName, ExpressionList list)
            : this(new Identifier(columnName), list)
        {
        }

        public ConditionIn(IToken expression, ExpressionList list)
        {
            List.Add(expression);
            List.Add(new Keyword(" in ("));
            List.Add(list);
            List.Add(new Literal(")"));
        }
    }
}
