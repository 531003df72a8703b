/*
 * Holds one branch of a case expression: the when conditions, a then value and an optional else
 * value. Only the prefix lives in the token list. The case renderer in CommandBuilderBase reads
 * When, Then and Else directly and writes them in that order.
 */
namespace PritaNor.Blaise.Data.DAL
{
    #region WhenClause
    
    public class WhenClause : ClauseBase
    {
        ConditionClause _when;
        IToken _then;
        IToken _else;


        public WhenClause(StatementBase statement)
            : base(new Keyword("\r\n "), statement)
        {
            // Built with the same statement under a when prefix, so its conditions are written
            // after that word.
            _when = new ConditionClause(new Keyword("\r\nwhen "), statement);
        }

        public ConditionClause When
        {
            get
            {
                return _when;
            }
            set
            {
                _when = value;
            }

        }

        public IToken Then
        {
            get
            {
                return _then;
            }
            set
            {
                _then = value;
            }
        }

        public IToken Else
        {
            get
            {
                return _else;
            }
            set
            {
                _else = value;
            }
        }
    }

    #endregion
}
