using System;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// A table joined to the from clause: " inner join [T] as [a] on [x].[c] = [a].[c])". The
    /// from clause opens one "(" per join, and each join closes one.
    /// </summary>
    public class Join : IToken
    {
        string _tableName;
        string _tableAlias;
        JoinTypes _joinType;
        ConditionBase _on = new ConditionBase();

        public Join(string tableName, string tableAlias, string columnNameA, string columnNameB, JoinTypes joinType)
        {
            _tableName = tableName;
            _tableAlias = tableAlias;
            _joinType = joinType;
            _on.Add(new ConditionJoin(this, columnNameA, columnNameB));
        }

        /// <summary>
        /// Adds "and A = B" to the join condition.
        /// </summary>
        public void AddCondition(string columnNameA, string columnNameB)
        {
            _on.And(new ConditionJoin(this, columnNameA, columnNameB));
        }

        public void AddCondition(string columnNameA, IToken expressionB)
        {
            _on.And(new ConditionJoin(this, columnNameA, expressionB));
        }

        /// <summary>
        /// Outer-join markers around " = " for dialects without the join keywords; with the
        /// keywords written here they stay empty.
        /// </summary>
        public IToken LeftOuterJoinLiteral
        {
            get { return new Literal(String.Empty); }
        }

        public IToken RightOuterJoinLiteral
        {
            get { return new Literal(String.Empty); }
        }

        TokenList IToken.GetList()
        {
            TokenList list = new TokenList();
            switch (_joinType)
            {
                case JoinTypes.Left:
                    list.Add(new Keyword(" left outer join "));
                    break;
                case JoinTypes.Right:
                    list.Add(new Keyword(" right outer join "));
                    break;
                case JoinTypes.Full:
                    list.Add(new Keyword(" full outer join "));
                    break;
                default:
                    list.Add(new Keyword(" inner join "));
                    break;
            }
            list.Add(new Identifier(_tableName));
            if (!String.IsNullOrEmpty(_tableAlias))
            {
                list.Add(new Keyword(" as ")).Add(new Identifier(_tableAlias));
            }
            list.Add(new Keyword(" on "));
            list.Add(_on);
            list.Add(new Literal(")"));
            return list;
        }
    }
}
