/*
 * Step that passes its inherited SessionInfo to the manager's Add when executed; DatabaseUpdater
 * instead gathers these steps into one batched Add call.
 */
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class AddSessionStep : SessionInfoStep
    {
        #region methods
        #region ISessionInfoStep
        public override void Execute(ISessionInfoManager manager)
        {
            manager.Add(SessionInfo);
        }
        #endregion
        #endregion
    }
}
