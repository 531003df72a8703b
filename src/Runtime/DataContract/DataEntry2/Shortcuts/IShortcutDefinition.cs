using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts
{
    /// <summary>
    /// Kind decides which members matter: Keystroke uses Key with Ctrl, Shift and Alt; Gesture uses
    /// Gesture; Speech uses SpeechCommand.
    /// </summary>
    public interface IShortcutDefinition
    {

        /// <summary>
        /// <para>
        /// Gets or sets the name of the shortcut.
        /// </para>
        /// <para>
        /// This value cannot be <b>null</b>.
        /// </para></de>
        /// </summary>
        string Name {
            // The shortcut name must never be null.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets the kind of event input, which will cause the shortcut
        /// to execute.
        /// </para>
        /// <para>
        /// In the case of a <see cref="ShortcutKind.Keystroke"/>, the members <see cref="Key"/>, <see cref="Shift"/>,
        /// <see cref="Ctrl"/> and <see cref="Alt"/> should be set also. Similarly, if the kind is <see cref="ShortcutKind.Gesture"/>,
        /// then the member <see cref="Gesture"/> should also be set.
        /// </para>
        /// </summary>
        ShortcutKind Kind {
            // Changing Kind does not clear the inputs of the other kinds, so unused values may
            // remain set.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets the string representation of a <see cref="System.Windows.Forms.Keys">Windows.Keys</see>
        /// value, which will be detected by an enclosing control and cause the
        /// associated shortcut to execute.
        /// </para>
        /// </summary>
        string Key {
            // Key holds the key as a string, read only when Kind is Keystroke.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets whether the control key must be depressed in addition to the one specified
        /// by <see cref="Key"/>.        
        /// </para>
        /// </summary>
        bool Ctrl {
            // Ctrl, Shift and Alt are only meaningful alongside Key; each true flag requires that
            // modifier to be held down.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets whether the shift key must be depressed in addition to the one specified
        /// by <see cref="Key"/>.        
        /// </para>
        /// </summary>
        bool Shift {
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets whether the alt key must be depressed in addition to the one specified
        /// by <see cref="Key"/>.        
        /// </para>
        /// </summary>
        bool Alt {
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets the gesture to respond to.
        /// </para><de>
        /// <para>
        /// This value cannot be <b>null</b>.
        /// </para></de>
        /// </summary>
        string Gesture {
            // Gesture must never be null, even when Kind is not Gesture.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets the speech command to respond to.
        /// </para><de>
        /// <para>
        /// This value cannot be <b>null</b>.
        /// </para></de>
        /// </summary>
        string SpeechCommand {
            // SpeechCommand must never be null, regardless of Kind.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// Gets or sets the rules which involve the execution of this
        /// shortcut.
        /// </para>
        /// </summary>
        IHasGetActions GetOnExecute();

    }

}
