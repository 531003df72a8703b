/*
 * Expression node reporting its resulting type, structure kind and check information, and
 * rendering itself as text in a chosen format.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseExpression : IMetaObject
	{
		IBlaiseType BlaiseType { get;}
		ExpressionStructure ExpressionStructure { get;}
		ICheckInformation CheckInformation { get;}
		string ToString (ExpressionFormat format);
	}
}
