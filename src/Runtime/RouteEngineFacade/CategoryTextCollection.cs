/*
 * Builds the category text list once, when it is constructed, from a fill dictionary. Each entry
 * that implements ICategoryFillCollection is wrapped in a CategoryText, in enumeration order, and
 * any other entry is skipped.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	class CategoryTextCollection : InterfaceCollection<CategoryText, ICategoryText>,
		ICategoryTextCollection
	{
		internal CategoryTextCollection(IComputedFillCollectionDictionary fillsDictionary)
			: base(new List<CategoryText>())
		{
			foreach (IComputedFillCollection fills in fillsDictionary)
			{
				ICategoryFillCollection categoryFills = fills as ICategoryFillCollection;
				if (categoryFills != null)
				{
					Add(new CategoryText(categoryFills));
				}
			}
		}
	}
}
