/*
 * Holds the overloads of one function as a list of signatures, each made of a return type and
 * argument types. Each constructor seeds the list with one signature, so the list is never empty
 * and the Signature property can always return the first entry. Add appends further overloads and
 * ignores null. GetSignature and IsAllowedArgumentCount choose an overload only by how many
 * arguments a call supplies, so the order in which overloads are added decides which one wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class FunctionInfo : IFunctionInfo
	{
		private List<Signature> _signatures;

		internal FunctionInfo(Type returnType )
		{
			_signatures = new List<Signature>();
			Add(new Signature(returnType));
		}

		internal FunctionInfo(Type returnType, Type argumentType )
		{
			_signatures = new List<Signature>();
			Add(new Signature(returnType,argumentType));
		}
		
		public FunctionInfo(Type returnType,IEnumerable<Type> argumentTypes)
		{
			_signatures= new List<Signature>();
			Add(new Signature(returnType, argumentTypes));	
		}

		public ISignature this[int index]
		{
			get
			{
				return _signatures[index];
			}
		}

		public int Count
		{
			get
			{
				return _signatures.Count;
			}
		}

		public Signature Add( Type returnType, IEnumerable<Type> argumentTypes = null  )
		{
			Signature sig = new Signature(returnType, argumentTypes);
			this.Add(sig);
			return sig;
		}

		public void Add( Signature item )
		{
			if ( item != null ) 
			{
				_signatures.Add(item);
			}
		}

		public Signature Signature
		{
			get
			{
				return _signatures[0];
			}
		}
		
		
		#region IEnumerable Members

		public IEnumerator<ISignature> GetEnumerator()
		{
			// The boxed List<Signature> enumerator implements IEnumerator<Signature>, and
			// covariance of IEnumerator<out T> lets it be cast to IEnumerator<ISignature>.
			return (IEnumerator<ISignature>)_signatures.GetEnumerator();
		}
		#endregion

		/// <summary>
		/// Overloads are told apart only by argument count; optional arguments may be left out.
		/// </summary>
		public bool IsAllowedArgumentCount( int argcount )
		{
			return GetSignature(argcount) != null;
		}
		
		/// <summary>
		/// Returns the first signature that takes that many arguments (optional ones left out), or
		/// null when none does.
		/// </summary>
		public ISignature GetSignature( int argcount )
		{
			// A signature accepts a count from its number of required arguments up to its total
			// number of arguments. For example, three arguments with one optional accept a count
			// of 2 or 3, and reject 1 or 4.
			return _signatures.FirstOrDefault(s => s.ArgumentTypes.Count >= argcount && s.ArgumentTypes.Count(a => !a.IsOptional) <= argcount);
		}
		
		
		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _signatures.GetEnumerator();
		}
		#endregion
	}
}
