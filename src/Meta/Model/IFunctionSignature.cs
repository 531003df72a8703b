/*
 * One function signature: a return type and an ordered list of argument types.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IFunctionSignature
	{
		FunctionType ReturnType { get;}
		IList<FunctionType> ArgumentTypes { get;}
	}
}
