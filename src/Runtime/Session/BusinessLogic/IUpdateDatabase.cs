/*
 * Writes a SessionStepDictionary's pending steps to the store; SessionDictionaryWorker calls it
 * from a background thread.
 */
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    interface IUpdateDatabase
    {
        void UpdateDatabase(SessionStepDictionary steps, bool silent);
    }
}
