/*
 * Constant expression given by settable text and a settable constant type structure.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IConstantExpression : IConstantBaseExpression
	{
		string Text { get; set;}
		ConstantTypeStructure TypeStructure { get; set;}
	}
}
