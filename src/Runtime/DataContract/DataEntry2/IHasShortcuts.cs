/*
 * Settable ShortcutDefinition array alongside the inherited accessor that returns shortcuts as
 * IShortcutDefinition.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasShortcuts : IHasGetShortcuts
	{
		ShortcutDefinition[] Shortcuts { get; set; }
	}
}
