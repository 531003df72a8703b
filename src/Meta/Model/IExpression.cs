/*
 * Expression node that also supplies field information, reports its type, structure and check
 * information, and renders as text in a chosen format.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IExpression : IMetaObject, IHasFieldInformation
	{
		IBlaiseType BlaiseType { get;}
		ExpressionStructure ExpressionStructure { get;}
		ICheckInformation CheckInformation { get;}
		string ToString (ExpressionFormat format);
	}
}
