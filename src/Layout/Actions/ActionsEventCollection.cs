using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Actions
{
	public class ActionsEventCollection : List<ActionsEventHandler>
	{

		/// <summary>
		/// Returns the ActionsEventHandler corresponding to the specified name.
		/// </summary>
		/// <param name="name">The name of the ActionsEventHandler.</param>
		/// <returns>The corresponding ActionsEventHandler or null if not found.</returns>
		public ActionsEventHandler GetEvent(string name)
		{
			foreach (ActionsEventHandler e in this)
			{
				if (System.StringComparer.OrdinalIgnoreCase.Equals(e.Name, name))
					return e;
			}
			return null;
		}
	}
}
