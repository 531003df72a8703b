/*
 * The basic computed fill: its fill type, the variable it names and its computed value.
 */
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.Routing
    {
    public interface IComputedFill
        {
        FillType FillType { get; }
        string VariableName { get; }
        IDataValue Value { get; }
        }
    }
