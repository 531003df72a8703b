namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// SQL text written as it is, e.g. " where " or " = "; a dialect may change its case.
    /// </summary>
    public class Keyword : IToken
    {
        string _text;

        public Keyword(string text)
        {
            _text = text;
        }

        public override string ToString()
        {
            return _text;
        }

        TokenList IToken.GetList()
        {
            return null;
        }
    }
}
