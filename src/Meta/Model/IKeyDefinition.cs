/*
 * Named key with a settable structure, its field names as an expression collection, and a separate
 * list of key field names.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IKeyDefinition : INamedMetaObject
	{
		KeyStructure KeyStructure { get; set;}
		INameExpressionCollection FieldNames { get;}
		System.Collections.Generic.IList<INameExpression> KeyFields { get;}
	}
}
