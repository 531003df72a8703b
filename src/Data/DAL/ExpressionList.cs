using System;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Comma separated expressions, e.g. the values of an "in (...)" or of an insert. A null entry
    /// keeps its position in Count but renders nothing.
    /// </summary>
    public class ExpressionList : IToken
    {
        TokenList _list = new TokenList();

        public int Count
        {
            get { return _list.Count; }
        }

        public ExpressionList Add(IToken expression)
        {
            _list.Add(expression);
            return this;
        }

        TokenList IToken.GetList()
        {
            TokenList result = new TokenList();
            foreach (IToken expression in _list)
            {
                if (expression != null)
                {
                    if (result.Count > 0)
                    {
                        result.Add(new Keyword(", "));
                    }
                    result.Add(expression);
                }
            }
            return result;
        }
    }
}
