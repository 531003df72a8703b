namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// Text written into the command exactly as given, e.g. ")" or a quoted value.
    /// </summary>
    public class Literal : IToken
    {
        string _text;

        public Literal(string text)
        {
            _text = text;
        }

        public string Text
        {
            get { return _text; }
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
