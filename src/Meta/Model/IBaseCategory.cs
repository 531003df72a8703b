/*
 * Named object with a read-only integer Code next to a nullable, settable DefinedCode.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBaseCategory : INamedMetaObject
	{
		int Code { get;}
		Nullable<int> DefinedCode { get; set;}
	}
}
