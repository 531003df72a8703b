/*
 * Exposes the same role texts collection type, but under the property name RoleTextsCollection.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasRoleTextsCollection
	{
		IRoleTextsCollection RoleTextsCollection { get;}
	}
}
