/*
 * Pairs a mode, held by its name as a string, with that mode's collection of atomic route paths.
 */
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;
namespace PritaNor.Blaise.Meta.Model
{
	public interface IModeAtomicRoutePaths
	{
		string Mode
		{
			get;
		}

		IAtomicRoutePathCollection Paths
		{
			get;
		}
	}
}
