namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// An aggregate function for the select list; the member name is the SQL name, e.g. COUNT.
    /// </summary>
    public class Function
    {
        FunctionTypeEnum _functionType;

        public Function(FunctionTypeEnum functionType)
        {
            _functionType = functionType;
        }

        public FunctionTypeEnum FunctionType
        {
            get { return _functionType; }
        }
    }
}
