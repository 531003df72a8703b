/*
 * Session step that passes its SessionInfo to the manager's Save when executed.
 */
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class SaveSessionStep : SessionStep
    {
        #region properties
        /// <summary>
        /// Handed to Save unchecked, so a null value reaches the manager unchanged.
        /// </summary>
        public SessionInfo SessionInfo { get; set; }
        #endregion

        #region methods
        #region ISessionStep
        public override void Execute(ISessionInfoManager manager)
        {
            manager.Save(SessionInfo);
        }
        #endregion
        #endregion
    }
}
