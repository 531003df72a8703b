/*
 * Names the three kinds of field error: route, failed check and out of range.
 */
namespace PritaNor.Blaise.Runtime.Routing
    {
    public enum ErrorKind
        {
        Route,
        FailedCheck,
        OutOfRange
        }
    }
