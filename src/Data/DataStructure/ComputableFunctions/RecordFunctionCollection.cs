/*
 * Registers the form status and active mode functions on construction. Lookups by identifier are
 * cast with as, so an item of another kind gives null.
 */
namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
	using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

	internal class RecordFunctionCollection : ComputableFunctionCollection
	{
		internal RecordFunctionCollection()
		{
			this.Add(new FormStatusFunction());
			this.Add(new ActiveModeFunction());
		}

		public RecordFunction this[FunctionIdentifier id]
		{
			get
			{
				return base.GetItem(id) as RecordFunction;
			}
		}
	}
}
