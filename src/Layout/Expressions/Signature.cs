/*
 * Describes one function signature as a return type and an ordered collection of argument type
 * infos. Every constructor and AddArgument creates each argument info with false as its second
 * argument. FunctionInfo reads these to pick overloads by argument count.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class Signature : ISignature
	{
		private ArgumentTypeInfoCollection _argumentTypes;
		private Type _returnType;
		
		internal Signature( Type returnType )
		{
			_argumentTypes = new ArgumentTypeInfoCollection();
			_returnType = returnType;
			
		}
		
		internal Signature( Type returnType, Type argType )
		{
			this._argumentTypes =  new ArgumentTypeInfoCollection();
			// A null argument type gives a signature with no arguments instead of one null entry.
			if ( argType != null ) 
			{
				this._argumentTypes.Add(new ArgumentTypeInfo(argType,false));
			}
			
			this._returnType = returnType;
			
		}
		
		internal Signature( Type returnType, IEnumerable<Type> argumentTypes )
		{
			this._returnType = returnType;
			this._argumentTypes = new ArgumentTypeInfoCollection();
			// A null sequence likewise gives no arguments.
			if ( argumentTypes != null )
			{
				foreach ( Type type in argumentTypes ) 
				{
					this._argumentTypes.Add(new ArgumentTypeInfo(type,false));
				}
			}
		}
		
		#region ISignature Members

		/// <summary>
		/// Returns the same collection instance that ArgumentTypes exposes through its interface,
		/// so changes made through either are seen by both.
		/// </summary>
		internal ArgumentTypeInfoCollection GetArgumentTypes()
		{
			return this._argumentTypes;
		}
		
		public void AddArgument( Type argumentType )
		{
			this._argumentTypes.Add(new ArgumentTypeInfo(argumentType,false));
		}

		public IArgumentTypeInfoCollection ArgumentTypes
		{
			get
			{
				return this._argumentTypes;
			}
		}

		public Type ReturnType
		{
			get
			{
				return this._returnType;
			}
		}

		#endregion
	}
}
