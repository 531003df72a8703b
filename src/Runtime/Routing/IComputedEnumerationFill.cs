/*
 * A computed fill for enumeration values, exposing its type name, file name and nested text fills.
 */
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IComputedEnumerationFill : IComputedFill
        {
        string TypeName { get; }
        string FileName { get; }

        IComputedFillCollection TextFills { get; }
        }
    }
