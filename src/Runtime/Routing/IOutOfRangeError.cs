/*
 * A field error for a value outside its range, exposing the offending value.
 */
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IOutOfRangeError: IFieldError
        {
        ICoreDataValue OutOfRangeValue { get; }
        }
    }
