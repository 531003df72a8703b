/*
 * Names the three data entry states: editable, read-only and hidden.
 */
namespace PritaNor.Blaise.Runtime.Routing
    {
    public enum DataEntryStatus
        {
        Editable,
        Readonly,
        Hidden
        }
    }
