/*
 * Exposes a category fill collection as an ICategoryText. Code and Role are read on each access
 * from ComputedFills, cast back to ICategoryFillCollection.
 */
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	class CategoryText : FillInfoCollection, ICategoryText
	{
		private ICategoryFillCollection CategoryFills
		{
			get { return ComputedFills as ICategoryFillCollection; }
		}

		internal CategoryText(ICategoryFillCollection computedFills)
			: base(computedFills)
		{ }

		public int Code
		{
			get { return CategoryFills.Code; }
		}

		public string Role
		{
			get { return CategoryFills.Role; }
		}
	}
}
