using System.Collections.Generic;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;
using ShortcutDefinition = PritaNor.Blaise.Layout.Actions.ShortcutDefinition;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Contains a collection of shortcut definitions from both the Datacontract and the resource book.
  /// </summary>
  internal class ShortcutsContainer : IShortcutsContainer
  {
    #region Variables

    /// <summary>
    /// The shortcuts contained in this ClientLogic container.
    /// </summary>
    private IEnumerable<IShortcutDefinition> _datacontractShortcuts;

    /// <summary>
    /// The shortcuts from the resource book.
    /// </summary>
    private ICollection<ShortcutDefinition> _shortcuts;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ShortcutsContainer"/> class.
    /// </summary>
    /// <param name="datacontractShortcuts">The datacontract shortcuts.</param>
    /// <param name="shortcuts">The shortcuts.</param>
    internal ShortcutsContainer(IEnumerable<IShortcutDefinition> datacontractShortcuts, ICollection<ShortcutDefinition> shortcuts)
    {
      // Both collections are stored by reference. Entries from the data contract and entries from
      // the resource book are kept apart, not merged.
      _datacontractShortcuts = datacontractShortcuts;
      _shortcuts = shortcuts;      
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Gets the datacontract shortcuts.
    /// </summary>
    /// <value>The shortcuts.</value>
    public IEnumerable<IShortcutDefinition> DatacontractShortcuts
    {
      get { return _datacontractShortcuts; }
    }

    /// <summary>
    /// Gets the shortcuts.
    /// </summary>
    /// <value>The shortcuts.</value>
    public ICollection<ShortcutDefinition> Shortcuts
    {
      get { return _shortcuts; }
    } 
    #endregion
  }
}
