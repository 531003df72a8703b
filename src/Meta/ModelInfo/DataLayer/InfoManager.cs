/*
 * Base for the managers that each own one table: it holds the connection, sends statements through
 * it, and builds the table from the constructor when the store is new.
 */
using PritaNor.Blaise.Data.DAL;


namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public abstract class InfoManager
    {
        private ConnectionBase _connection;

        protected internal PritaNor.Blaise.Data.DAL.ConnectionBase Connection
        {
            get { return _connection; }
        }

        protected InfoManager(ConnectionBase connection, bool isnew)
            : this(connection, isnew, false)
        { }

        protected InfoManager(ConnectionBase connection, bool isnew, bool newLayout)
        {
            this._connection = connection;
            this.NewLayout = newLayout;
            if (isnew)
            {
                // Runs before any derived constructor body, so CreateTable may use Connection but
                // nothing that such a body sets.
                CreateTable();
            }
        }

        protected internal abstract void CreateTable();

        protected internal int ExecuteNonQuery(StatementBase statement)
        {
            return Connection.ExecuteNonQuery(statement, false);
        }

        protected internal bool NewLayout { get; set; }
    }
}
