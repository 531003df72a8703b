/*
 * Describes a function by its name, its argument data types in list order, and its return data
 * type.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls.Functions
{
    public interface IFunctionDeclaration
    {
        string Name { get; }
        List<DataType> ArgumentTypes { get; }
        DataType ReturnType { get; }
    }
}
