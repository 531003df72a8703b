/*
 * Exposes two shortcut sets side by side: data-contract shortcut definitions as a sequence, and
 * layout shortcut definitions as a collection.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;
using ShortcutDefinition = PritaNor.Blaise.Layout.Actions.ShortcutDefinition;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
  public interface IShortcutsContainer
  {
    IEnumerable<IShortcutDefinition> DatacontractShortcuts { get; }
    ICollection<ShortcutDefinition> Shortcuts { get; }
  }
}
