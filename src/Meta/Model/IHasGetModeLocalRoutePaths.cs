/*
 * Yields a collection of mode-local atomic route paths on request.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IHasGetModeLocalRoutePaths
	{
		IModeAtomicRoutePathsCollection GetModeLocalRoutePaths ();
	}
}
