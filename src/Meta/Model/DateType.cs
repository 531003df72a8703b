/*
 * Provides a date value type backed by VT.DateType. Parsing, formatting and validity come from
 * ConvertibleValueType, and AsValueType and GetValueType expose the wrapped type.
 */
using System;
using PritaNor.Blaise.API.Meta;
using VT = PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
	public class DateType : ConvertibleValueType<DateTime>, IDateType
	{
		public override TypeStructure TypeStructure
		{
			get { return TypeStructure.Date; }
		}

		public DateType()
			:base(new VT.DateType())
		{}

		public VT.DateType AsValueType { get { return _valueType as VT.DateType;}}

		public override Meta.ValueTypes.ValueType GetValueType()
		{
			return AsValueType;
		}
	}
}
