/*
 * Abstract unit of session work, executed against a caller-supplied ISessionInfoManager.
 */
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal abstract class SessionStep
    {
        public abstract void Execute(ISessionInfoManager manager);
    }
}
