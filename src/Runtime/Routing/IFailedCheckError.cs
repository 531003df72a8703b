/*
 * A field error caused by a failed check, exposing that check.
 */
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IFailedCheckError: IFieldError
        {
        IBaseCheck FailedCheck { get; }
        }
    }
