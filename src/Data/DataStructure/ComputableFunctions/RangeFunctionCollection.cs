/*
 * Registers the number, enumeration and string range functions when constructed. The indexer looks
 * a function up by identifier, and an item found that is not a RangeFunction comes back as null.
 */
namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

	internal class RangeFunctionCollection : ComputableFunctionCollection
	{
		internal RangeFunctionCollection()
		{
			this.Add(new InNumberRangeFunction());
			this.Add(new InEnumRangeFunction());
			this.Add(new InStringRangeFunction());
		}

		public RangeFunction this[FunctionIdentifier id]
		{
			get
			{
				return base.GetItem(id) as RangeFunction;
			}
		}
	}
}
