using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    /// Abstract base class which is used in a dictionary that steps through database updates.
    /// </summary>
    internal abstract class SessionInfoStep : SessionStep
    {
        /// <summary>
        /// The sessioninfo to write to the database.
        /// </summary>
        public SessionInfo SessionInfo { get; set; }
    }
}
