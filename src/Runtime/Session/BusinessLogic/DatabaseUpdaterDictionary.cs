/*
 * Holds one lazily created DatabaseUpdater per string key, fetched through LazyGetOrAdd.
 */
namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class DatabaseUpdaterDictionary : LazyConcurrentDictionary<string, DatabaseUpdater>
    {
    }
}
