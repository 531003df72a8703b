using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IFieldInformation : IBaseFieldInformation
	{
		/// <summary>
		/// A field's information adds its role texts to the base field information.
		/// </summary>
		IRoleTextsCollection RoleTextsCollection { get;}
	}
}
