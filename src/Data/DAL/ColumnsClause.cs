/*
 * Builds a comma-separated list of column names that opens with " (" and adds no closing
 * parenthesis itself.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region ColumnsClause

    public class ColumnsClause : ClauseBase
    {
        internal ColumnsClause(StatementBase statement)
            : base(new Keyword(" ("), statement)
        {
        }

        public ColumnsClause Add(string columnName)
        {
            return this.Add(new Identifier(columnName));
        }

        public ColumnsClause Add(Identifier columnName)
        {
            // Adding a and then b gives the prefix, a, ", ", b.
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }
            this.List.Add(columnName);
            this.Empty = false;
            return this;
        }
    }

    #endregion
}
