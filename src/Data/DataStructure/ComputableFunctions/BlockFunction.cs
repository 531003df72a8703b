/*
 * Defines block functions, which are evaluated on unevaluated expression arguments plus check
 * settings, and a collection that registers the equal and not-equal block field functions and
 * returns them by identifier.
 */
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	/// <summary>
	/// Summary description for BlockFunction.
	/// </summary>
	internal abstract class BlockFunction : ComputableFunction
	{
		public abstract IExpressionValue Evaluate(IExpressionCollection arguments, ICheckSettings settings);
	}

	internal class BlockFunctionCollection : ComputableFunctionCollection
	{
		internal BlockFunctionCollection()
		{
			this.Add(new EqualBlockFieldFunction());
			this.Add(new NotEqualBlockFieldFunction());
		}

		public BlockFunction this[FunctionIdentifier id]
		{
			get
			{
				// Returns null when the identifier is absent or maps to a function that is not a
				// BlockFunction.
				return GetItem(id) as BlockFunction;
			}
		}
	}
}
