/*
 * Builds the group by list as comma-separated column identifiers after its prefix.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region GroupByClause

    public class GroupByClause : ClauseBase
    {
        internal GroupByClause(StatementBase statement)
            : base(new Keyword("\r\ngroup by "), statement)
        {
        }

        public GroupByClause Add(string columnName)
        {
            return this.Add(new Identifier(columnName));
        }

        public GroupByClause Add(Identifier columnName)
        {
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }
            this.List.Add(columnName);
            this.Empty = false;
            return this;
        }
		
		 /// <summary>
		 /// The parentheses leave Empty unchanged. On an empty clause, AddLPar and then Add("a")
		 /// give "(a" with no comma, and the next Add adds one.
		 /// </summary>
		 public GroupByClause AddLPar()
        {
            this.List.Add(new Keyword("("));
            return this;
        }

        public GroupByClause AddRPar()
        {
            this.List.Add(new Keyword(")"));
            return this;
        }
    }

    #endregion
}
