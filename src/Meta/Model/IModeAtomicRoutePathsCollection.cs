/*
 * Read-only, enumerable list of per-mode atomic route paths that can be reached by position or
 * searched by mode name.
 */
using PritaNor.Blaise.Meta.Identification;
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.ModelInfo;
namespace PritaNor.Blaise.Meta.Model
{
	public interface IModeAtomicRoutePathsCollection : IEnumerable<IModeAtomicRoutePaths>
	{
		IModeAtomicRoutePaths this[int index]
		{
			get;
		}

		int Count
		{
			get;
		}

		/// <summary>
		/// Returns the position of the entry for the given mode name, for use with the indexer.
		/// </summary>
		int IndexOf(
			string modeName
		);
	}
}
