/*
 * Builds the set list of an update as column = value pairs separated by commas.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region SetClause

    public class SetClause : ClauseBase
    {
        internal SetClause(StatementBase statement)
            : base(new Keyword("\r\nset "), statement)
        {
        }

        public SetClause Add(string columnName, string value)
        {
            // A string value is wrapped in an Expression token, while the IToken overloads take
            // the value token as given.
            return this.Add(new Identifier(columnName), new Expression(value));
        }
        public SetClause Add(string columnName, IToken value)
        {
            return this.Add(new Identifier(columnName), value);
        }

        public SetClause Add(Identifier columnName, IToken value)
        {
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }

            this.List.Add(columnName);
            this.List.Add(new Keyword(" = "));
            this.List.Add(value);

            this.Empty = false;
            return this;
        }
    }

    #endregion
}
