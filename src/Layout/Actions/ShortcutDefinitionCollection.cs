/*
 * Keeps the shortcuts of an object in a list that raises OnChanged for each add and remove. It
 * hands its type context provider to every shortcut it holds or later receives. It can copy itself
 * as fresh shortcuts into another collection, merge another collection in by shortcut name, and
 * print itself as one string. The file also declares the small interfaces used by action owners
 * and controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    public enum ShortcutDefinitionCollectionAction
    {
        Add,
        Remove
    }

    /// <summary>
    /// Sent with OnChanged: the shortcut concerned and whether it is being added or removed.
    /// </summary>
    public class ShortcutDefinitionCollectionChangedEventArgs : EventArgs
    {
        ShortcutDefinition _item;
        ShortcutDefinitionCollectionAction _action;

        internal ShortcutDefinitionCollectionChangedEventArgs(ShortcutDefinition item, ShortcutDefinitionCollectionAction action)
        {
            _item = item;
            _action = action;
        }

        public ShortcutDefinitionCollectionAction Action
        {
            get { return _action; }
        }

        public ShortcutDefinition Item
        {
            get { return _item; }
        }
    }

    public class ShortcutDefinitionCollection : ICollection<ShortcutDefinition>
    {
        List<ShortcutDefinition> _list;
        public event EventHandler<ShortcutDefinitionCollectionChangedEventArgs> OnChanged;
        IProvideTypeContext _typeContextProvider;

        public ShortcutDefinitionCollection()
        {
            _list = new List<ShortcutDefinition>();
        }

        /// <summary>
        /// Null is ignored. Listeners are called before the item enters the list, so during the
        /// event the collection does not yet contain it.
        /// </summary>
        public void Add(ShortcutDefinition item)
        {
            if (item != null)
            {
                if (_typeContextProvider != null)
                {
                    item.TypeContextProvider = _typeContextProvider;
                }
                if (OnChanged != null)
                {
                    OnChanged(this, new ShortcutDefinitionCollectionChangedEventArgs(item, ShortcutDefinitionCollectionAction.Add));
                }
                _list.Add(item);
            }
        }

        /// <summary>
        /// Raises a Remove event for each shortcut, in list order, before the list is emptied.
        /// </summary>
        public void Clear()
        {
            if (OnChanged != null)
            {
                foreach (var item in this)
                {
                    OnChanged(this, new ShortcutDefinitionCollectionChangedEventArgs(item, ShortcutDefinitionCollectionAction.Remove));
                }
            }
            _list.Clear();
        }

        public bool Contains(ShortcutDefinition item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(ShortcutDefinition[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The Remove event is raised before removal, whether or not the item is present.
        /// </summary>
        public bool Remove(ShortcutDefinition item)
        {
            if (OnChanged != null)
            {
                OnChanged(this, new ShortcutDefinitionCollectionChangedEventArgs(item, ShortcutDefinitionCollectionAction.Remove));
            }
            return _list.Remove(item);
        }

        public IEnumerator<ShortcutDefinition> GetEnumerator()
        {
            return _list.GetEnumerator();
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Clearing the target raises its Remove events. Each item then goes in as a new
        /// ShortcutDefinition, so later edits to a shortcut in one collection do not change the
        /// shortcuts of the other.
        /// </summary>
        public void CopyTo(ShortcutDefinitionCollection target)
        {
            target.Clear();
            foreach (var item in this)
            {
                var clone = new ShortcutDefinition();
                item.CopyTo(clone);
                target.Add(clone);
            }
        }


        const string prefix = "{Shortcuts ";

        /// <summary>
        /// An empty collection gives an empty string. Otherwise the text of each shortcut is joined
        /// by semicolons inside {Shortcuts and a closing brace, for example {Shortcuts
        /// (OnF1,Keystroke,a);(OnF2,Keystroke,b)}.
        /// </summary>
        public override string ToString()
        {
            if (this.Count > 0)
            {
                var builder = new StringBuilder();
                builder.Append(prefix);
                for (int i = 0; i < this.Count; i++)
                {
                    if (i>0)
                        builder.Append(';');
                    builder.Append(_list[i].ToString());
                }
                builder.Append("}");
                return builder.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Stored so that shortcuts added later get it too, and set at once on all shortcuts
        /// already present.
        /// </summary>
        [XmlIgnore]
        public IProvideTypeContext TypeContextProvider
        {
            set
            {
                _typeContextProvider = value;

                foreach (var shortcut in this)
                {
                    shortcut.TypeContextProvider = value;
                }
            }
        }

        /// <summary>
        /// Only shortcuts that have actions are taken. A name match that ignores case, such as
        /// OnCtrlS and onctrls, appends the other's actions to the existing shortcut. Otherwise the
        /// other's shortcut object itself is added, which raises OnChanged and gives it this
        /// collection's provider.
        /// </summary>
        public void Merge(ShortcutDefinitionCollection other)
        {
            if (other != null)
            {
                foreach (var otherShortcut in other)
                {
                    if (otherShortcut.HasActions)
                    {
                        var shortcut = this.FirstOrDefault(sc => sc.Name.Equals(otherShortcut.Name, StringComparison.OrdinalIgnoreCase));

                        if (shortcut == null)
                        {
                            this.Add(otherShortcut);
                        }
                        else
                        {
                            shortcut.Merge(otherShortcut);
                        }
                    
                    }
                
                }

            }
        }
    }

    /// <summary>
    /// Gives an ID for an object that owns actions.
    /// </summary>
    public interface IHasActions
    {
        string ID { get; }
    }

    public interface IAction
    {
        ActionKind Kind { get; }
    }

    public interface IActionsControl
    {
        event EventHandler<ActionsEventArgs> StartActions;
    }

    public interface IHasControlName : IAction
    {
        Property<string> ControlName { get; }
    }

    public interface ISetAction
    {
        void SetAction(string eventName, string actionName);
    }
}
