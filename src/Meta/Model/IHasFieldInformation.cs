/*
 * Exposes read-only field information for an object.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasFieldInformation
	{
		IBaseFieldInformation FieldInformation { get;}
	}
}
