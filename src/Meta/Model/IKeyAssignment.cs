/*
 * Named object listing the field name expressions of a key.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IKeyAssignment : INamedMetaObject
	{
		INameExpressionCollection FieldNames { get;}
	}
}
