/*
 * Exposes a read-only role texts collection under the property name RoleTexts.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasRoleTexts
	{
		IRoleTextsCollection RoleTexts { get;}
	}
}
