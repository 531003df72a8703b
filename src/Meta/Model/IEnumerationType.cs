/*
 * Value type over enumeration categories, convertible to int, with a typed value view and a
 * compatibility test that reports a validation error through an out parameter.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IEnumerationType : IBlaiseType, IValueType, IConvertibleValueType<int>
	{
		ICategoryCollection<IBaseCategory> Categories { get;}
		ValueTypes.EnumerationType AsValueType { get;}
		bool IsCompatible (IEnumerationType other, out IValidationError error);
	}
}
