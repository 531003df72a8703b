using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    /// Abstract class requires that each derived class implements the execute method.
    /// </summary>
    internal abstract class SessionStep
    {
        /// <summary>
        /// Abstract method to execute the step.
        /// </summary>
        /// <param name="manager">The manager to write to the database with.</param>
        public abstract void Execute(ISessionInfoManager manager);
    }
}
