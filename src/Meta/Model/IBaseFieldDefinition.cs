/*
 * Typed definition for a field, carrying its special answer settings, a settable kind and tag, and
 * a read-only hierarchical name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseFieldDefinition : ITypedMetaDefinition
	{
		ISpecialAnswerSettingCollection SpecialAnswerSettings { get;}
		FieldKind FieldKind { get; set;}
		string Tag { get; set;}
		string HierarchicalName { get;}
	}
}
