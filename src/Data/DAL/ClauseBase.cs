/*
 * Base for the clause builders: each clause keeps a token list whose first entry is the prefix
 * passed in, tracks whether any content has followed that prefix, and exposes the list through
 * IToken so the command builder can render it. Derived clauses read Empty to decide whether the
 * next item needs a separator in front of it.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region ClauseBase

    public abstract class ClauseBase : IToken
    {
        StatementBase _statement;

        TokenList _list = new TokenList();
        /// <summary>
        /// Starts true because the prefix alone does not count as content.
        /// </summary>
        bool _empty = true;

        public ClauseBase(IToken prefix, StatementBase statement)
        {
            this.List.Add(prefix);
            _statement = statement;
            this.Empty = true;
        }

        protected bool Empty
        {
            get
            {
                return _empty;
            }
            set
            {
                _empty = value;
            }
        }

        protected StatementBase Statement
        {
            get
            {
                return _statement;
            }
        }

        public bool IsEmpty()
        {
            return this.Empty;
        }

        protected virtual TokenList List
        {
            get
            {
                return _list;
            }
        }

        TokenList IToken.GetList()
        {
            return this.List;
        }
    }

    #endregion
}
