namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// A table, column or alias name. The dialect quotes it as a whole, e.g. "[" + name + "]", so
    /// a qualified name "t1.PageId" gives "t1].[PageId" here and renders as [t1].[PageId].
    /// </summary>
    public class Identifier : IToken
    {
        string _name;

        public Identifier(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name.Replace(".", "].[");
        }

        TokenList IToken.GetList()
        {
            return null;
        }
    }
}
