/*
 * Holds a DDL prefix followed by one object-name slot at index 1. The slot starts as an empty
 * keyword and is replaced by an Identifier whenever ObjectName is set.
 */
using System;

namespace PritaNor.Blaise.Data.DAL
{
    #region DdlClause

    public class DdlClause : ClauseBase
    {
        internal DdlClause(IToken prefix, StatementBase statement)
            : base(prefix, statement)
        {
            this.List.Add(new Keyword(String.Empty));
        }

        public virtual string ObjectName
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
