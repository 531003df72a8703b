/*
 * Read-only view of a field's type, special answer settings, kind and tag, on top of its name and
 * owner.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseFieldInformation : IMetaInformation
	{
		IBlaiseType BlaiseType { get;}
		ISpecialAnswerSettingCollection SpecialAnswerSettings { get;}
		FieldKind FieldKind { get;}
		string Tag { get;}
	}
}
