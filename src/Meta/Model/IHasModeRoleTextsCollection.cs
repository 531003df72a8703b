/*
 * Exposes a read-only mode role texts collection for an object.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasModeRoleTextsCollection
	{
		IModeRoleTextsCollection ModeRoleTextsCollection { get;}
	}
}
