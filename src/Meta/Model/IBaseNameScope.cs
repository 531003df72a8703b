/*
 * Holds a collection of meta definitions for any scope that owns names.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseNameScope
	{
		IMetaDefinitionCollection Definitions { get;}
	}
}
