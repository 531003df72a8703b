/*
 * Session step that, when executed, asks the session-info manager to remove an instrument by the
 * name it holds.
 */
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class RemoveInstrumentStep : SessionStep
    {
        #region properties
        /// <summary>
        /// Handed to RemoveInstrument unchanged; it is not checked for null or empty here.
        /// </summary>
        public string InstrumentName { get; set; }
        #endregion

        #region methods
        #region ISessionStep
        public override void Execute(ISessionInfoManager manager)
        {
            manager.RemoveInstrument(InstrumentName);
        }
        #endregion
        #endregion
    }
}
