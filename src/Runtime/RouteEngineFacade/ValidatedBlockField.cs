/*
 * Wraps block fields of a route record for a validated record collection. CreateItem resolves a
 * name through the record and throws an ArgumentException when the name is missing or belongs to a
 * field that is not a block field.
 */
using System;

using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	internal class ValidatedBlockField : ValidatedRouteItem
	{
		internal ValidatedBlockField(IRouteBlockField field) : base(field)
		{
		}
	} 

	internal class ValidatedBlockFieldCollection : ValidatedRouteItemCollection<ValidatedBlockField, IRouteBlockField>
	{
		internal ValidatedBlockFieldCollection(ValidatedRecord record) : base(record)
		{
		}

		protected override ValidatedBlockField CreateItem(IRouteDataRecord record, string name)
		{
			IRouteBlockField field = record.GetField(name) as IRouteBlockField;
			if (field != null)
				return new ValidatedBlockField(field);
			throw new ArgumentException(string.Format("Invalid block field name {0}", name));
		}
	}
}
