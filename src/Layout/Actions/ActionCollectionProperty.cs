/*
 * Property type whose value is an ActionCollection, with copying handled by the generic list
 * property base.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
	public class ActionCollectionProperty : CloneablePropertiesObjectListPropertyEx<Action, ActionCollection>
	{
		public override void CopyTo(Property target, bool copyValueOnly = false)
		{
			base.CopyTo(target, copyValueOnly);
			if (target.TypeContextProvider != null)
				target.TypeContextProvider = target.TypeContextProvider;
		}
	}
}
