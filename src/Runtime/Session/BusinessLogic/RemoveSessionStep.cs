/*
 * Session step that removes one session by Id through the manager, passing null as the second
 * argument.
 */
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using System;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class RemoveSessionStep : SessionStep
    {
        #region properties
        /// <summary>
        /// DatabaseUpdater gathers these ids into one batched Remove call rather than executing the
        /// step.
        /// </summary>
        public Guid Id { get; set; }
        #endregion

        #region methods
        #region ISessionStep
        public override void Execute(ISessionInfoManager manager)
        {
            manager.Remove(Id, null);
        }
        #endregion
        #endregion
    }
}
