/*
 * Adds one union branch to a select. When a select statement is set, GetList yields the union
 * keyword, "all" if requested, a line break and that statement's union list. With no statement
 * set, it yields an empty list, so the clause renders nothing.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region UnionClause

    public class UnionClause : IToken
    {
        bool _all = false;
        SelectStatementBase _selectStatement;


        internal UnionClause(StatementBase statement)
        {

        }

        public bool All
        {
            get
            {
                return _all;
            }
            set
            {
                _all = value;
            }
        }

        public SelectStatementBase SelectStatement
        {
            get
            {
                return _selectStatement;
            }
            set
            {
                _selectStatement = value;
            }
        }

        TokenList IToken.GetList()
        {
            TokenList result = new TokenList();
            if (_selectStatement != null)
            {
                result.Add(new Keyword("\r\nunion "));
                // All changes the output only while a select statement is set.
                if (_all)
                {
                    result.Add(new Keyword("all "));
                }
                result.Add(new Keyword("\r\n"));
                result.Add(_selectStatement.GetUnionList());
            }
            return result;
        }
    }

    #endregion
}
