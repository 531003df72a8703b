/*
 * A queued step that, when the step dictionary is written out, passes its whole session record to
 * the manager's Update.
 */
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class UpdateSessionStep : SessionInfoStep
    {
        public override void Execute(ISessionInfoManager manager)
        {
            // Update the database
            manager.Update(this.SessionInfo);
        }
    }
}
