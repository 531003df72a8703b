/*
 * Builds the from list of tables, views or aliased subselects, separated by commas, and keeps
 * joins in a separate list that is rendered after them. Because the class names IToken again, its
 * own GetList replaces the ClauseBase one for renderers. That version adds one opening parenthesis
 * for each join after the from keyword.
 */
using System;
using System.Linq;

namespace PritaNor.Blaise.Data.DAL
{
    #region FromClause

    public class FromClause : ClauseBase, IToken
    {
        /// <summary>
        /// Set to the table, view or subselect of the most recent Add; it is protected so derived
        /// clauses can read it.
        /// </summary>
        protected IToken LastFromToken;
        TokenList _joins = new TokenList();

        internal FromClause(StatementBase statement)
            : base(new Keyword("\r\nfrom "), statement)
        {
        }

        /// <summary>
        /// A join needs at least one table already in the clause. Joins go to the join list and
        /// leave Empty unchanged.
        /// </summary>
        public virtual FromClause Add(Join join)
        {
            if (this.Empty)
            {
                throw new ArgumentException("Join is not allowed on empty From");
            }
            _joins.Add(join);
            return this;
        }

        public virtual FromClause Add(string tableNameOrViewName)
        {
            return this.Add(tableNameOrViewName, String.Empty);
        }

        public virtual FromClause Add(string tableNameOrViewName, string tableAlias)
        {
            return this.Add(new Identifier(tableNameOrViewName), tableAlias);
        }

        public virtual FromClause Add(SelectStatementBase subselect, string tableAlias)
        {
            return this.Add((IToken)subselect, tableAlias);
        }

        protected virtual FromClause Add(IToken tableOrViewOrSubSelect, string tableAlias)
        {
            this.LastFromToken = tableOrViewOrSubSelect;
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }
            this.List.Add(tableOrViewOrSubSelect);
            // A null or empty alias means no " as " part is written.
            if (tableAlias != null && tableAlias != String.Empty)
            {
                this.List.Add(new Keyword(" as ")).Add(new Identifier(tableAlias));
            }
            this.Empty = false;
            return this;
        }

        TokenList IToken.GetList()
        {
            TokenList resultToken = new TokenList();
            if (_joins.Count > 0)
            {
                // Example with two joins over table T: from, "(", "(", T, and then both joins.
                resultToken.Add(List[0]);   // from
                // add (
                for (int i = 0; i < _joins.Count; i++)
                {
                    resultToken.Add(new Literal("("));
                }
                for (int i = 1; i < List.Count; i++)
                {
                    resultToken.Add(List[i]);   // Table, View, Subselect
                }
            }
            else
            {
                resultToken.Add(this.List);
            }
            resultToken.Add(_joins);
            return resultToken;
        }
    }

    #endregion
}
