/*
 * Collects conditions after a prefix, joining them with and/or keywords and optional parentheses.
 * Every chaining method returns the clause itself. Empty decides whether a joining keyword is
 * needed: the first condition goes in bare, and later ones are preceded by a newline and "and" or
 * "or". Another ConditionClause can be merged in; its tokens are taken without its prefix.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region ConditionClause

    public class ConditionClause : ClauseBase
    {
        internal ConditionClause(IToken prefix, StatementBase statement)
            : base(prefix, statement)
        {
        }

        /// <summary>
        /// Keeps only the prefix at index 0 and marks the clause empty again; a clause that holds
        /// only its prefix is left unchanged.
        /// </summary>
        public void Clear()
        {
            if (List.Count > 1)
            {
                while (List.Count > 1)
                {
                    List.RemoveAt(List.Count - 1);
                }
                this.Empty = true;
            }
            
        }

        /// <summary>
        /// AddAnd, AddOr, AddLPar and AddRPar add their keyword unconditionally, even on an empty
        /// clause, and mark the clause non-empty. A following And or Or therefore adds its own
        /// joining keyword as well, while Add adds none.
        /// </summary>
        public ConditionClause AddAnd()
        {
            this.List.Add(new Keyword(" AND "));
            this.Empty = false;
            return this;
        }

        public ConditionClause AddOr()
        {
            this.List.Add(new Keyword(" OR "));
            this.Empty = false;
            return this;
        }

        public ConditionClause AddLPar()
        {
            this.List.Add(new Keyword("("));
            this.Empty = false;
            return this;
        }

        public ConditionClause AddRPar()
        {
            this.List.Add(new Keyword(")"));
            this.Empty = false;
            return this;
        }

        /// <summary>
        /// A call with one argument binds to this overload rather than the one with optional
        /// parenthesis flags; the two produce the same tokens when both flags are false.
        /// </summary>
        public ConditionClause And(ConditionBase condition)
        {
            if (condition != null)
            {
                if (!this.Empty)
                {
                    this.List.Add(new Keyword("\r\nand "));
                }
                this.List.Add(condition);
                this.Empty = false;
            }
            return this;
        }

        /// <summary>
        /// Appends with no joining keyword, which fits after AddAnd, AddOr or AddLPar; a null
        /// condition is ignored.
        /// </summary>
        public ConditionClause Add(ConditionBase condition)
        {
            if (condition != null)
            {
                this.List.Add(condition);
                this.Empty = false;
            }
            return this;
        }

        /// <summary>
        /// Example: on an empty clause, And(a) gives the prefix and a; a later And(b, true, true)
        /// adds a newline and "and", then "(", b, ")".
        /// </summary>
        public ConditionClause And(ConditionBase condition, bool addLeftPar = false, bool addRightPar = false)
        {
            if (condition != null)
            {
                if (!this.Empty)
                {
                    this.List.Add(new Keyword("\r\nand "));
                }

                if (addLeftPar)
                {
                    this.AddLPar();
                }

                this.List.Add(condition);

                if (addRightPar)
                {
                    this.AddRPar();
                }

                this.Empty = false;
            }
            return this;
        }

        public ConditionClause And(ConditionClause condition, bool addLeftPar = false, bool addRightPar = false)
        {
            // A clause that holds only its prefix is ignored. Otherwise the argument's prefix is
            // removed from that clause itself, and its remaining list is appended as one entry.
            if (condition != null && condition.List.Count > 1)
            {
                if (!this.Empty)
                {
                    this.List.Add(new Keyword("\r\nand "));
                }

                // This changes the argument: merging the same clause a second time would remove
                // its first condition instead of a prefix.
                condition.List.RemoveAt(0);  // remove where-prefix
                if (addLeftPar)
                {
                    this.AddLPar();
                }

                this.List.Add(condition.List);

                if (addRightPar)
                {
                    this.AddRPar();
                }

                this.Empty = false;
            }
            return this;
        }

        public ConditionClause Or(ConditionBase condition, bool addLeftPar = false, bool addRightPar = false)
        {
            if (condition != null)
            {
                if (!this.Empty)
                {
                    this.List.Add(new Keyword("\r\nor "));
                }

                if (addLeftPar)
                {
                    this.AddLPar();
                }

                this.List.Add(condition);

                if (addRightPar)
                {
                    this.AddRPar();
                }

                this.Empty = false;
            }
            return this;
        }

        public ConditionClause Or(ConditionClause condition, bool addLeftPar = false, bool addRightPar = false)
        {
            // Works like the ConditionClause overload of And with "or" as the joining keyword; the
            // argument also loses its prefix.
            if (condition != null && condition.List.Count > 1)
            {
                if (!this.Empty)
                {
                    this.List.Add(new Keyword("\r\nor "));
                }

                condition.List.RemoveAt(0);  // remove where-prefix
                if (addLeftPar)
                {
                    this.AddLPar();
                }

                this.List.Add(condition.List);

                if (addRightPar)
                {
                    this.AddRPar();
                }

                this.Empty = false;
            }
            return this;
        }
    }

    #endregion
}
