using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Runtime.Configuration.DataLayer.ManagerObjects;

namespace PritaNor.Blaise.Runtime.Configuration.DataLayer
{
    /// <summary>
    /// This class contains all methods from ConnectionHelper, but then with a selected datamodel/table
    /// </summary>
    public static class ConnectionHelper
    {
        #region Configuration
        /// <summary>
        /// Gets all installation configurations.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <returns></returns>
        public static List<IInstrumentConfigurationInfo> GetAllInstrumentConfigurationInfo(this ConnectionBase conn)
        {
            // ConvertAll only widens each Configuration to the interface, so the elements are the
            // same objects.
            return ConnectionHelper<Configuration>.GetObjects(conn).ConvertAll<IInstrumentConfigurationInfo>(x => x);
        }


        /// <summary>
        /// Gets all instrument names.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <returns></returns>
        public static List<string> GetAllInstrumentNames(this ConnectionBase conn)
        {
            return ConnectionHelper<Configuration>.GetFieldFromObjects(conn, InstrumentConfigurationInfoManager.columnInstrumentName);
        }


        /// <summary>
        /// Gets the instrument configuration info.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static IInstrumentConfigurationInfo GetInstrumentConfigurationInfo(this ConnectionBase conn, string id)
        {
            // Lookup by primary key, so at most one row can match; null when none does.
            return ConnectionHelper<Configuration>.GetObject(conn, new ConditionEqual(InstrumentConfigurationInfoManager.columnInstrumentId, new Constant(id)));
        }


        /// <summary>
        /// Gets the instrument configuration info by name.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static IInstrumentConfigurationInfo GetInstrumentConfigurationInfoByName(this ConnectionBase conn, string name)
        {
            // Names are not unique, so if several rows share a name the first one read is
            // returned.
            return ConnectionHelper<Configuration>.GetObject(conn, new ConditionEqual(InstrumentConfigurationInfoManager.columnInstrumentName, new Constant(name)));
        }

        /// <summary>
        /// Gets the instrument configuration info by location.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <param name="surveyRoot">The survey root.</param>
        /// <param name="startPageName">Name of the start page.</param>
        /// <returns></returns>
        public static IInstrumentConfigurationInfo GetInstrumentConfigurationInfoByLocation(this ConnectionBase conn, string surveyRoot, string startPageName)
        {
            // Both the survey root and the start page must match; a start page stored as "-" only
            // matches "-".
            ConditionEqual ce = new ConditionEqual(
                InstrumentConfigurationInfoManager.columnSurveyRoot,
                new Constant(surveyRoot));
            // The second condition is joined with AND onto the first one.
            ce.And(new ConditionEqual(
                InstrumentConfigurationInfoManager.columnStartPageName,
                new Constant(startPageName)));
            return ConnectionHelper<Configuration>.GetObject(conn, ce);
        }

/// <summary>
        /// Gets the instrument configuration info.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <param name="serverpark">The server park</param>
        /// <returns></returns>
        public static List<IInstrumentConfigurationInfo> GetServerParkInstrumentConfigurationInfo(this ConnectionBase conn, string serverpark)
        {
            // Returns an empty list, not null, when no row belongs to the server park.
            return ConnectionHelper<Configuration>.GetObjects(conn, new ConditionEqual(InstrumentConfigurationInfoManager.columnServerParkName, new Constant(serverpark))).ConvertAll<IInstrumentConfigurationInfo>(x => x);
        }
        #endregion
    }
}
