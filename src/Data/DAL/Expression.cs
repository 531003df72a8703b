namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// A value written as SQL text instead of being bound as a parameter, e.g. "Count + 1".
    /// </summary>
    public class Expression : Literal
    {
        public Expression(string expression) : base(expression)
        {
        }
    }
}
