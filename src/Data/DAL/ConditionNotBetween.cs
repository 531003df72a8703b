/*
 * Renders "A not between B and C", with B as the lower and C as the upper bound. The string
 * overloads turn column names into Identifiers and delegate to the three-token constructor.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionNotBetween : ConditionBase
    {
        public ConditionNotBetween(string columnNameA, string columnNameB, string columnNameC) 
            : this(new Identifier(columnNameA), new Identifier(columnNameB), new Identifier(columnNameC))
        { }
 
        public ConditionNotBetween(string columnNameA, IToken expressionB, IToken expressionC)
            : this(new Identifier(columnNameA), expressionB, expressionC)
        { }

        public ConditionNotBetween(IToken expressionA, IToken expressionB, IToken expressionC)
        {
            List.Add(expressionA);
            List.Add(new Keyword(" not between "));
            List.Add(expressionB);
            List.Add(new Keyword(" and "));
            List.Add(expressionC);
        }
    }
}
