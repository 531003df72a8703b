/*
 * Flags enumeration of function kinds; bit values 1, 2 and 4 let members combine.
 */
using System;

namespace PritaNor.Blaise.Meta.Model
{
    [Flags]
    public enum FunctionKind
    {
        Function = 1,
        Method = 2,
        Operator = 4
    }
}
