/*
 * Short path for a loop: integer index bounds, the index variable name and the route paths of its
 * body.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface ILoopPath : IShortPath
	{
		int IndexMinimum { get;}
		int IndexMaximum { get;}
		System.String IndexVariableName { get;}
		IAtomicRoutePathCollection Body { get;}
	}
}
