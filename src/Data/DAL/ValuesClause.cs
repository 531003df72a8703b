/*
 * Builds the columns and values of an insert as two index-aligned lists inside fixed text: " (",
 * fields, ") newline values (", values, ")". Each Add appends to both lists, so the column at
 * position n pairs with the value at position n.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region ValuesClause

    public class ValuesClause : ClauseBase
    {
        ExpressionList _fields;
        ExpressionList _values;

        internal ValuesClause(StatementBase statement)
            : base(new Keyword(" ("), statement)
        {
            _fields = new ExpressionList();
            _values = new ExpressionList();
            List.Add(_fields);
            List.Add(new Keyword(")\r\nvalues ("));
            List.Add(_values);
            List.Add(new Literal(")"));
        }

        public int Count
        {
            get
            {
                return _values.Count;
            }
        }

        public ValuesClause Add(string value)
        {
            // Adds a null column entry so the two lists stay aligned.
            return this.Add((Identifier)null, new Expression(value));
        }
        public ValuesClause Add(string columnName, IToken value)
        {
            return this.Add(new Identifier(columnName), value);
        }

        public ValuesClause Add(Identifier columnName, IToken value)
        {
            _fields.Add(columnName);
            _values.Add(value);
            return this;
        }
    }

    #endregion
}
