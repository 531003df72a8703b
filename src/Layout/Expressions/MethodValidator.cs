/*
 * Reports a method's declared return type; a subclass can override GetReturnType to make
 * validation treat a method as returning another type.
 */
using System;
using System.Reflection;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class MethodValidator
	{
		public virtual Type GetReturnType( MethodInfo methodInfo )
		{
			return methodInfo.ReturnType;
		}
	}
}
