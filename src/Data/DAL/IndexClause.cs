/*
 * Lays out an index clause as prefix, index name, " on ", object name. The base constructor fills
 * index 1 first, so ObjectName moves to index 3 and IndexName takes the base slot at 1.
 */
using System;

namespace PritaNor.Blaise.Data.DAL
{
    #region IndexClause

    public class IndexClause : DdlClause
    {
        internal IndexClause(IToken prefix, StatementBase statement)
            : base(prefix, statement)
        {
            this.List.Add(new Keyword(" on "));
            this.List.Add(new Keyword(String.Empty));
        }

        public override string ObjectName
        {
            get
            {
                return this.List[3].ToString();
            }
            set
            {
                this.List[3] = new Identifier(value);
            }
        }


        public string IndexName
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
