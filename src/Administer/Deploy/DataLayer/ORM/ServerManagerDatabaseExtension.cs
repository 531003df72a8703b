using System;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.ORM
{

    /// <summary>
    /// Add ServerManagerDatabase to your ConnectionBase object
    /// </summary>
    public static class ServerManagerDatabaseExtension
    {

        /// <summary>
        /// A ServerManagerDatabase bound to this connection
        /// </summary>
        /// <param name="conn">ConnectionBase object being extended</param>
        public static IServerManagerDatabase ServerManagerDatabase(this ConnectionBase conn)
        {
          // Every call goes through the replaceable factory, so swapping
          // ServerManagerDatabaseFactory changes what each new call returns; instances already
          // handed out are not affected.
          return ServerManagerDatabaseFactory(conn);
        }
        
        /// <summary>
        /// Replaceable factory to create a ServerManagerDatabase instance. This is use to 
        /// replace the ServerManagerDatabase with a custom type for mock testing or
        /// some other customization.
        /// </summary>
	internal static Func<ConnectionBase, IServerManagerDatabase> ServerManagerDatabaseFactory = (conn) => { return new ServerManagerDatabase(conn); };
    }

}
