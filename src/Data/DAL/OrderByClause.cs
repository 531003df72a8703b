/*
 * Builds the order by list: each entry is a column, an ordinal or an expression, optionally
 * followed by desc, with commas between entries.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region OrderClause

    public class OrderByClause : ClauseBase
    {
        internal OrderByClause(StatementBase statement)
            : base(new Keyword("\r\norder by "), statement)
        {
        }

        public OrderByClause Add(int index)
        {
            return this.Add(index, false);
        }

        public OrderByClause Add(int index, bool decending)
        {
            // The number is written as a keyword, so Add(2, true) sorts by the second select-list
            // column in descending order and renders as "2 desc".
            return this.Add(new Keyword(index.ToString()), decending);
        }

        public OrderByClause Add(string columnName)
        {
            // Only this overload skips a null name; the two-argument string overload wraps a null
            // in an Identifier as it is.
            if (columnName != null)
            {
                return this.Add(columnName, false);
            }

            return this;
        }

        public OrderByClause Add(string columnName, bool decending)
        {
            return this.Add(new Identifier(columnName), decending);
        }

        public OrderByClause Add(IToken expression, bool decending)
        {
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }

            this.List.Add(expression);

            if (decending)
            {
                this.List.Add(new Keyword(" desc"));
            }

            this.Empty = false;
            return this;
        }
    }

    #endregion
}
