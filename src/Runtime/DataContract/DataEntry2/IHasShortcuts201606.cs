using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// Interface for data entry shortcuts.
    /// </summary>

    public interface IHasShortcuts201606 : IHasGetShortcuts
    {
        /// <summary>
        /// This mirrors the other shortcut interface, but the element type is the later shortcut
        /// definition. Keep the two separate so each contract version serializes its own type.
        /// </summary>
        ShortcutDefinition201606[] Shortcuts { get; set; }
    }
}
