/*
 * An EventArgs subclass that carries no data of its own.
 */
using System;

namespace PritaNor.Blaise.Meta.Identification
{
	public class NodeIdEventArgs : EventArgs
	{
	}
}
