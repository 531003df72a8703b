/*
 * Abstract base for fill wrappers. It exposes a computed fill's variable name, value and fill
 * type, read from the fill on each access.
 */
using System;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal abstract class FillInfo : IFillInfo
    {
        private IComputedFill _fill;
        internal FillInfo(IComputedFill fill)
        {
            _fill = fill;
        }
        public String VariableName
        {
            get { return _fill.VariableName; }
        }

        public DataType DataType
        {
            // Taken from the current value, so it follows whatever type the fill's value carries.
            get { return Value.DataType; }
        }

        public IDataValue Value
        {
            get { return _fill.Value; }
        }

        public FillType FillType
        {
            get { return _fill.FillType; }
        }
    }
}
