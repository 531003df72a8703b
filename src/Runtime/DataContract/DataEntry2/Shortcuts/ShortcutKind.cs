using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts
{
    /// <summary>
    /// <para>
    /// Defines the types of shortcut.
    /// </para>
    /// </summary>
    /// <de>
    /// <para>
    /// Every new shortcut implementation should have a member defined here.
    /// </para></de>

    [DataContract(
        Name = "ShortcutKind",
        Namespace = "http://www.blaise.com/dataentry/2015/06"
    )]
    public enum ShortcutKind
    {
        /// <de>
        /// <para>Kind of <see cref="IShortcutDefinition"/> that responds to a keystroke.</para>
        /// </de>
        [EnumMember]
        Keystroke = 0,
        /// <de>
        /// <para>
        /// Kind of <see cref="IShortcutDefinition"/> that responds to a gesture.
        /// </para>
        /// </de>
        [EnumMember]
        Gesture = 1,
        /// <de>
        /// <para>Kind of <see cref="IShortcutDefinition"/> that responds to a spoken command.</para>
        /// </de>
        [EnumMember]
        Speech = 2
    }
}
