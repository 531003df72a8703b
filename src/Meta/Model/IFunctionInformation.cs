/*
 * Describes a function by kind, precedence and signatures, with tests that report a fixed return
 * type or a fixed arity through out parameters.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IFunctionInformation
	{
		bool HasFixedReturnType (out FunctionType returnType);
		bool HasFixedArity (out int arity);
		IList<IFunctionSignature> Signatures { get;}
		FunctionKind Kind { get;}
		int Precedence { get;}
	}
}
