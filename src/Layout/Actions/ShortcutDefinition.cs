/*
 * Describes one shortcut and the actions it runs; the shortcut is a keystroke with modifier flags,
 * a gesture or a spoken command. Kind decides which attributes are written to XML and how Name is
 * built. The actions are held in an ActionsEventHandler made in the constructor and exposed as
 * text through OnExecute, and copying, merging and the type context provider all work through that
 * handler.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public enum ShortcutKind
    {
        Keystroke,
        Gesture,
        Speech
    }

    public class ShortcutDefinition
    {
        ShortcutKind _kind;
        EventHandler _eventHandler;
        string _key;
        bool _shift;
        bool _alt;
        bool _ctrl;
        string _gesture;
        string _speechCommand;

        /// <summary>
        /// The defaults match the values the ShouldSerialize methods leave out, so a shortcut read
        /// back without those attributes gets the same values.
        /// </summary>
        public ShortcutDefinition()
        {
            _kind = ShortcutKind.Keystroke;
            _key = "";
            _shift = false;
            _alt = false;
            _ctrl = false;
            _gesture = "";
            _speechCommand = "";
            _eventHandler = new ActionsEventHandler();
        }
        [XmlAttribute]
        public ShortcutKind Kind
        {
            get { return _kind; }
            set { _kind = value;}
        }
        /// <summary>
        /// Keystroke is the default kind, so it is not written.
        /// </summary>
        public bool ShouldSerializeKind()
        {
            return this.Kind != ShortcutKind.Keystroke;
        }
        [XmlAttribute]
        public string Name
        {
            // Built from the fields of the current kind, and the keystroke modifiers always appear
            // in the order Shift, Ctrl, Alt. Example: Shift and Ctrl with Key F5 give
            // OnShiftCtrlF5, and a spoken Help gives OnSpeakHelp.
            get 
            {
                if (this.Kind == ShortcutKind.Keystroke)
                {
                    return "On" + (Shift ? "Shift" : "") + (Ctrl ? "Ctrl" : "") + (Alt ? "Alt" : "") + Key;
                }
                if (this.Kind == ShortcutKind.Gesture)
                {
                    return "On" + Gesture;
                }
                if (this.Kind == ShortcutKind.Speech)
                {
                    return "OnSpeak" + SpeechCommand;
                }
                return string.Empty;
            }
        }
        [XmlAttribute]
        public string Key
        {
            get
            { 
                return _key;
            }
            set
            {
                _key = value;
            }
        }
        /// <summary>
        /// Each of these methods writes its attribute only for the kind that uses it, and only when
        /// the attribute has a non-default value.
        /// </summary>
        public bool ShouldSerializeKey()
        {
            return (this.Kind == ShortcutKind.Keystroke) && !string.IsNullOrEmpty(this._key);
        }
        [XmlAttribute]
        public bool Shift
        {
            get
            {
                return _shift;
            }
            set
            {
                _shift = value;
            }
        }
        public bool ShouldSerializeShift()
        {
            return (this.Kind == ShortcutKind.Keystroke) && this._shift;
        }
        [XmlAttribute]
        public bool Alt
        {
            get
            {
                return _alt;
            }
            set
            {
                _alt = value;
            }
        }
        public bool ShouldSerializeAlt()
        {
            return (this.Kind == ShortcutKind.Keystroke) && this._alt;
        }
        [XmlAttribute]
        public bool Ctrl
        {
            get
            {
                return _ctrl;
            }
            set
            {
                _ctrl = value;
            }
        }
        public bool ShouldSerializeCtrl()
        {
            return (this.Kind == ShortcutKind.Keystroke) && this._ctrl;
        }
        [XmlAttribute]
        public string Gesture
        {
            get
            {
                return _gesture;
            }
            set
            {
                _gesture = value;
            }
        }
        public bool ShouldSerializeGesture()
        {
            return (this.Kind == ShortcutKind.Gesture) && !string.IsNullOrEmpty(this.Gesture);
        }
        [XmlAttribute]
        public string SpeechCommand
        {
            get
            {
                return _speechCommand;
            }
            set
            {
                _speechCommand = value;
            }
        }
        public bool ShouldSerializeSpeechCommand()
        {
            return (this.Kind == ShortcutKind.Speech) && !string.IsNullOrEmpty(this.SpeechCommand);
        }
        private ActionsEventHandler ActionHandler
        {
            get 
            {
                return _eventHandler as ActionsEventHandler;
            }
        }
        public EventHandler EventHandler
        {
            get
            {
                return _eventHandler;
            }
        }
        /// <summary>
        /// False when the handler is not an ActionsEventHandler, as well as when it has no actions.
        /// </summary>
        public bool HasActions
        {
            get 
            {
                return ActionHandler != null && ActionHandler.HasActions;
            }
        }
        /// <summary>
        /// Setting this passes the text to the ActionsEventHandler's SetValue; the text is ignored
        /// for other kinds of handler.
        /// </summary>
        [XmlAttribute]
        public string OnExecute
        {
            get
            {
                return _eventHandler.ToString();
            }
            set
            {
                if (_eventHandler is ActionsEventHandler)
                {
                    ActionHandler.SetValue(value);
                }
            }
        }
        /// <summary>
        /// The clone gets its own handler from the constructor. The actions travel as OnExecute
        /// text instead of by sharing the handler object.
        /// </summary>
        public ShortcutDefinition Clone()
        {
            var shortcut = new ShortcutDefinition();

            this.CopyTo(shortcut);

            return shortcut;
        }
        /// <summary>
        /// The type context provider is not copied; a collection's Add sets it on the copy.
        /// </summary>
        public void CopyTo(ShortcutDefinition other)
        {
            other.Kind = this.Kind;
            other.Key = this.Key;
            other.Shift = this.Shift;
            other.Alt = this.Alt;
            other.Ctrl = this.Ctrl;
            other.Gesture = this.Gesture;
            other.SpeechCommand = this.SpeechCommand;
            other.OnExecute = this.OnExecute;
        }
        /// <summary>
        /// Shows the name, kind and OnExecute text in parentheses, separated by commas.
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0},{1},{2})", Name, Kind, OnExecute);
        }

        /// <summary>
        /// Write-only and not stored. The provider reaches the handler's actions only if some exist
        /// now, so actions added later do not receive it from here.
        /// </summary>
        [XmlIgnore]
        public IProvideTypeContext TypeContextProvider
        {
            set
            {
                if ( ActionHandler != null && ActionHandler.HasActions)
                {
                    ActionHandler.Actions.TypeContextProvider = value;
                }
            }
        }

        /// <summary>
        /// Appends the other shortcut's actions to this one's, keeping this shortcut's key and
        /// kind. Nothing happens if either handler is not an ActionsEventHandler.
        /// </summary>
        internal void Merge(ShortcutDefinition other)
        { 
            if (this.ActionHandler != null && other.ActionHandler != null)
            {
                foreach (var action in other.ActionHandler.Actions)
                {
                    this.ActionHandler.Actions.Add(action);
                }
            }
        }
    }
}
