/*
 * Named field property with a settable type and a settable data kind.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IFieldPropertyDefinition : INamedMetaObject
	{
		IBlaiseType BlaiseType { get; set;}
		FieldPropertyDataKind DataKind { get; set;}
	}
}
