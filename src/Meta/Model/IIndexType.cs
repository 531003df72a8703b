/*
 * Index range with a settable minimum and a nullable maximum.
 */
using System;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IIndexType
	{
		int MinIndex { get; set;}
		Nullable<int> MaxIndex { get;}
	}
}
