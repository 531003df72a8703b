/*
 * Lets callers outside the assembly create a new, empty update record through IUpdateRecord, since
 * UpdateRecord itself is internal.
 */
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    public static class DataFactory
    {
        public static IUpdateRecord CreateUpdateRecord()
        {
            return new UpdateRecord();
        }
    }
}
