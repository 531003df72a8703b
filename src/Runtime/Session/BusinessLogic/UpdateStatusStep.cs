/*
 * A queued status change for one session. Execute does nothing; SessionStepDictionary.Update folds
 * its status into a later full-record update step.
 */
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class UpdateStatusStep : SessionStep
    {
        public StatusInfo StatusInfo
        {
            get;
            set;
        }

        public override void Execute(ISessionInfoManager manager)
        {
        }
    }
}
