/*
 * Renders an equality join condition "A = B". The Join's LeftOuterJoinLiteral goes right after A
 * and its RightOuterJoinLiteral right after B. The string overloads turn column names into
 * Identifiers and all delegate to the four-argument constructor.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.DAL
{
    public class ConditionJoin : ConditionBase
    {
        public ConditionJoin(Join join, string columnNameA, string columnNameB)
            : this(join, new Identifier(columnNameA), new Identifier(columnNameB))
        { }

        public ConditionJoin(Join join, string columnNameA, IToken expressionB)
            : this(join, new Identifier(columnNameA), expressionB)
        { }

        public ConditionJoin(Join join, IToken expressionA, string columnNameB)
            : this(join, expressionA, new Identifier(columnNameB))
        { }

        public ConditionJoin(Join join, IToken expressionA, IToken expressionB)
        {
            List.Add(expressionA);
            List.Add(join.LeftOuterJoinLiteral);
            List.Add(new Keyword(" = "));
            List.Add(expressionB);
            List.Add(join.RightOuterJoinLiteral);
        }
    }
}
