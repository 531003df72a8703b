/*
 * Holds a DML prefix followed by a table-name slot at index 1. The empty keyword added in the
 * constructor reserves that slot, so TableName can overwrite it by index.
 */
using System;

namespace PritaNor.Blaise.Data.DAL
{
    #region DmlClause

    public class DmlClause : ClauseBase
    {
        internal DmlClause(IToken prefix, StatementBase statement)
            : base(prefix, statement)
        {
            this.List.Add(new Keyword(String.Empty));
        }

        public string TableName
        {
            get
            {
                return this.List[1].ToString();
            }
            set
            {
                this.List[1] = new Identifier(value);
            }
        }
    }

    #endregion
}
