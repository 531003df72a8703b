/*
 * Provides the base type for computable functions, each identified by a FunctionIdentifier, and a
 * Hashtable-backed collection. Subclasses fill the collection in their constructors and query it
 * by identifier.
 */
using System.Xml.Serialization;
using System.Collections;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	public abstract class ComputableFunction
	{
		public abstract FunctionIdentifier ID { get; }

		public bool IsValid(ExpressionStatus status)
		{
			// Any status other than Unknown or Overflow counts as valid, including Erroneous.
			return status != ExpressionStatus.Unknown && status != ExpressionStatus.Overflow;
		}
	}

	public class ComputableFunctionCollection
	{
		Hashtable _functions;

		protected void Add(ComputableFunction function)
		{
			_functions.Add(function.ID, function);
		}

		public ComputableFunctionCollection()
		{
			this._functions = new Hashtable();
		}

		protected ComputableFunction GetItem(FunctionIdentifier id)
		{
			// The Hashtable indexer returns null for a missing key, so unknown identifiers give
			// null.
			return this._functions[id] as ComputableFunction;
		}

		public bool Contains(FunctionIdentifier id)
		{
			return _functions.ContainsKey(id);
		}
	}
}
