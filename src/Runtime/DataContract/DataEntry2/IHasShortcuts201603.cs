using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Interface for data entry shortcuts.
    /// </summary>

    public interface IHasShortcuts201603 : IHasGetShortcuts
    {
        /// <summary>
        /// The element type fixes which shortcut contract version this implementation exchanges. A
        /// class that also implements the other shortcut interface needs an explicit
        /// implementation, because both declare a property named Shortcuts.
        /// </summary>
        ShortcutDefinition201603[] Shortcuts { get; set; }
    }
}
