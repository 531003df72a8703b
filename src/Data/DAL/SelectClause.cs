/*
 * Builds the select list after its select prefix: column names, expressions, function calls, case
 * expressions and asterisks, each optionally aliased and separated by commas. Two modifiers are
 * inserted right after the prefix instead of appended. Distinct is tracked in a field. A top
 * literal is found again by checking its position.
 */
using System;
using System.Linq;

namespace PritaNor.Blaise.Data.DAL
{
    #region SelectClause

    /// <summary>
    /// Select list; DISTINCT is inserted at index 1, directly after the prefix, and TOP after any DISTINCT.
    /// </summary>
    public class SelectClause : ClauseBase
    {
        /// <summary>
        /// Mirrors whether a distinct keyword currently sits at index 1.
        /// </summary>
        bool _distinct;
        
        internal SelectClause(StatementBase statement)
            : base(new Keyword("select "), statement)
        {
        }

        public SelectClause Add(string columnName)
        {
            // The null is cast to Identifier so the call binds to the overload with an Identifier
            // alias rather than the one with a string alias.
            return Add(new Identifier(columnName), (Identifier)null);
        }
        public SelectClause Add(IToken expression)
        {
            return Add(expression, (Identifier)null);
        }

        public SelectClause Add(string columnName, string columnAlias)
        {
            return this.Add(new Identifier(columnName), new Identifier(columnAlias));
        }

        public SelectClause Add(IToken expression, string columnAlias)
        {
            return this.Add(expression, new Identifier(columnAlias));
        }

        public SelectClause Add(Function function, string columnName)
        {
            if (!this.Empty)
            {
                List.Add(new Keyword(", "));
            }
            // The function is written as its FunctionType member name, followed by the column in
            // parentheses.
            this.List.Add(new Keyword(function.FunctionType.ToString()));
            this.List.Add(new Keyword("("));
            this.List.Add(new Identifier(columnName));
            this.List.Add(new Keyword(")"));
            this.Empty = false;
            return this;
        }

        public SelectClause Add(Function function, string columnName, string columnAlias)
        {
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }
            this.List.Add(new Keyword(function.FunctionType.ToString()));
            this.List.Add(new Keyword("("));
            this.List.Add(new Identifier(columnName));
            this.List.Add(new Keyword(")"));
            // Unlike the IToken overloads, this one writes the alias directly after the closing
            // parenthesis, with no " as " keyword.
            this.List.Add(new Identifier(columnAlias));
            this.Empty = false;
            return this;
        }
        
        public SelectClause Add(IToken expression, Identifier columnAlias)
        {
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }

            this.List.Add(expression);

            if (columnAlias != null)
            {
                this.List.Add(new Keyword(" as ")).Add(columnAlias);
            }

            this.Empty = false;
            return this;
        }

        public SelectClause AddAsterisk()
        {
            // Goes through the shared overload so the comma rule applies; the star is added as a
            // keyword, not as an identifier.
            Add(new Keyword("*"), (Identifier)null);
            return this;
        }

        public SelectClause AddAsterisk(string tableNameOrAlias)
        {
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }

            this.List.Add(new Identifier(tableNameOrAlias));
            // Example: AddAsterisk("t") writes the identifier t followed by .*.
            this.List.Add(new Keyword(".*"));
            this.Empty = false;
            return this;
        }

        public bool Distinct
        {
            get
            {
                return _distinct;
            }
            set
            {
                // Setting the current value again changes nothing, so distinct is never inserted
                // twice and never removed when absent.
                if (value && !this.Distinct)
                {
                    this.List.Insert(1, new Keyword("distinct "));
                }
                if (!value && this.Distinct)
                {
                    // Relies on distinct still being at index 1. AddTop inserts after it, so this
                    // holds while only these members change the front of the list.
                    this.List.RemoveAt(1);
                }
                _distinct = value;
            }
        }

        public SelectClause AddTop(int top)
        {
            // Skips if a TOP literal already sits directly after the prefix and any distinct
            // keyword.
            int index = this.Distinct ? 2 : 1;
            // Example: with Distinct on, AddTop(10) inserts "top 10 " at index 2; a later
            // AddTop(5) finds it there and keeps 10.
            if (this.List.Count > index && this.List[index] is Literal && ((Literal)this.List[index]).Text.StartsWith("top ", StringComparison.OrdinalIgnoreCase))
            {
                return this;
            }
            this.List.Insert(index, new Literal(String.Format("top {0} ", top)));
            return this;
        }


        public SelectClause Add(CaseWhenStatementBase caseWhen, string columnAlias)
        {
            if (!this.Empty)
            {
                this.List.Add(new Keyword(", "));
            }
            
            // The case expression's union list is added as a single entry, and any alias follows
            // it directly with no " as " keyword.
            this.List.Add(caseWhen.GetUnionList());

            if (columnAlias != null)
            {
                this.List.Add(new Identifier(columnAlias));
            }

            this.Empty = false;
            return this;
        }
    }

    #endregion
}
