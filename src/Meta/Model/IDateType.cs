/*
 * Date type that acts as a value type over DateTime, convertible as well, with a typed DateType
 * value view.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IDateType : IBlaiseType, IValueType, IConvertibleValueType<DateTime>, IValueType<DateTime>
	{
		ValueTypes.DateType AsValueType { get;}
	}
}
