/*
 * Returns shortcut definitions as an IShortcutDefinition sequence, whatever type stores them.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasGetShortcuts
	{
		IEnumerable<IShortcutDefinition> GetShortcuts();
	}
}
