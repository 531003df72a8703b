/*
 * Main context that also lists the available languages and roles.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IDataModelContext : IMainContext
	{
		ILanguageCollection Languages { get;}
		IRoleCollection Roles { get;}
	}
}
