using System.Data;

namespace PritaNor.Blaise.Data.DAL
{
    /// <summary>
    /// A command parameter without a value; the dialect names it and adds it to the command, and
    /// the caller sets the value before running it.
    /// </summary>
    public class Parameter : IToken
    {
        string _name;
        DbType _dbType;

        public Parameter(DbType dbType)
        {
            _dbType = dbType;
        }

        /// <summary>
        /// Left empty, the dialect makes a name from the parameter's position, e.g. par0.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public DbType DbType
        {
            get { return _dbType; }
        }

        TokenList IToken.GetList()
        {
            return null;
        }
    }
}
