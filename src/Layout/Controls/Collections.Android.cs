using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.RenderInformation;
using System.Collections;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Represents a collection of controls.
    /// </summary>
	public class BaseControlCollection<T> : IList<T> where T : BaseControl 
	{
        #region Fields

        private List<T> _list;
        private bool _allowMultipleItems;
        private ControlContainer _parent;
        private Template _template;
        private ControlRestrictionMode _baseRestrictionMode;

        #endregion

        #region Constructors

        internal BaseControlCollection(bool allowMultiple, ControlRestrictionMode restrictionMode = ControlRestrictionMode.None)
        {
            _list = new List<T>();
            _allowMultipleItems = allowMultiple;
            _baseRestrictionMode = restrictionMode;
        }

        #endregion

        #region Propeties

        /// <summary>
        /// Gets the resriction mode of this collection.
        /// If the collection has existing items in it, the RestrictionMode should be the most strict
        /// it could should this collection support.
        /// </summary>
        public ControlRestrictionMode RestrictionMode
        {
            // When the collection was created without a restriction, the mode is inferred from its
            // items. The first item that is a table row or cannot go inside a table decides the
            // mode. Items that fit in a table but are not rows are skipped. An empty collection
            // stays None.
            get
            {
                if (_baseRestrictionMode == ControlRestrictionMode.None)
                {
                    foreach (var item in _list)
                    {
                        // A table row yields TableChild, so later additions must also be allowed
                        // inside a table.
                        if (item.Kind == ControlKind.TableRowControl)
                        {
                            // First item is a tablerow so from now on only a tablerow is allowed
                            return ControlRestrictionMode.TableChild;
                        }
                        else if (!item.IsAllowedInside(ControlKind.TableControl))
                        {
                            // First item is not allowed inside a table so from now on nor the tablerow nor the table is allowed
                            return ControlRestrictionMode.NoTableRows;
                        }
                    }
                }

                return _baseRestrictionMode;
            }
        }             
        
        #endregion

        #region IList<T> Members

        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            CheckAllowItem(item, true);
            _list.Insert(index, item);
        }

        /// <summary>
        /// Inserts the specified item on the right position based on its RowIndex and ColumnIndex
        /// </summary>
        public void Insert(T item)
        {
            // The scan assumes the list is already ordered by row, then column. With items at
            // (0,0), (0,2) and (1,0), a new item at (0,1) lands at index 1. An item at the same
            // position goes before the existing one.
            var index = 0;
            // A null item is inserted at index 0 so that Insert(index, item) raises the
            // ArgumentNullException.
            if (item != null)
                while (index < Count && IsBefore(this[index], item))
                    index++;

            Insert(index, item);
        }

        private static bool IsBefore(T first, T second)
        {
            // Both controls must have a row index and a column index, because .Value is read on
            // each.
            if (first.GetRowIndex().Value < second.GetRowIndex().Value)
                return true;

            return (first.GetRowIndex().Value == second.GetRowIndex().Value) &&
                   (first.GetColumnIndex().Value < second.GetColumnIndex().Value);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        public T this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                // The replacement runs the same checks as Add but the count, which it leaves as
                // it is, including the parent and template assignment.
                CheckAllowItem(value, false);
                _list[index] = value;
            }
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T item)
        {
            CheckAllowItem(item, true);
            _list.Add(item);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(T item)
        {
            return _list.Remove(item);
        }

        #endregion

        #region IEnumerable<Control> Members

        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region Public/Protected/Internal methods

        /// <summary>
        /// Checksif the specified item is allowed in this collection.
        /// </summary>
        private void CheckAllowItem(T item, bool checkCount = true)
        {
            // All rejections happen before the item is touched. A rejected item keeps its old
            // Parent and is never passed to the template.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // A single-item collection refuses every further item once it holds one.
            if (checkCount && !_allowMultipleItems && (Count > 0))
            {
                throw new ArgumentException("Only one item allowed");
            }

            // Check restrictions on row/columns
            switch (RestrictionMode)
            {
                case ControlRestrictionMode.NoTableRows:
                    // tablerowcontrol is not allowed
                    if (item.Kind == ControlKind.TableRowControl)
                    {
                        throw new ArgumentException("TableRowControl is not allowed");
                    }
                    break;
                case ControlRestrictionMode.TableChild:
                    // Row is only control allowed in a tablecontrol
                    string reason;
                    if (!item.IsAllowedInside(ControlKind.TableControl, out reason))
                    {
                        throw new ArgumentException(reason);
                    }
                    break;
                case ControlRestrictionMode.RowChild:
                    if (!item.IsAllowedInside(ControlKind.TableRowControl, out reason))
                    {
                        throw new ArgumentException(reason);
                    }
                    break;
            }

            // Only for standalone pages
            if (Parent != null)
            {
                // Accepted items are re-parented to this collection's owner. When Parent is null,
                // the item's existing Parent is left as it was.
                item.Parent = Parent;
            }

            if (Template != null)
            {
                Template.InitItem(item);
            }
        }

        /// <summary>
        /// Validates the specified kind for round restriction.
        /// </summary>
        public bool CanAddControl(ControlKind kind, bool includeContainerControls = false)
        {
            // This check mirrors CheckAllowItem by kind alone, without an instance. TableChild
            // additionally admits placeholders.
            var addAllowed = false;
            if (AllowMultipleItems || (Count == 0))
            {
                switch (RestrictionMode)
                {
                    case ControlRestrictionMode.None:
                        addAllowed = true;
                        break;
                    case ControlRestrictionMode.NoTableRows:
                        addAllowed = kind != ControlKind.TableRowControl;
                        break;
                    case ControlRestrictionMode.TableChild:
                        addAllowed = (kind == ControlKind.TableRowControl || Placeholder.IsPlaceholder(kind));
                        break;
                    case ControlRestrictionMode.RowChild:
                        addAllowed = kind != ControlKind.TableRowControl;    // Do not allow to mix columns/rows in row
                        break;
                    default:
                        addAllowed = false;
                        break;
                }
            }

            // When this collection refuses the kind, nested containers are asked in order. The
            // first one that accepts makes the result true, and the rest are not asked.
            if (!addAllowed && includeContainerControls)
            {
                // See if this collection contains a container control and verify that container as well
                foreach (BaseControl control in this)
                {
                    if (!addAllowed)
                    {
                        ControlContainer container = control as ControlContainer;
                        if (container != null)
                        {
                            addAllowed = container.CanAddControl(kind, includeContainerControls);
                        }
                    }
                }
            }

            return addAllowed;
        }

        #endregion        
        
        #region Internal properties
        internal Template Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
            }
        }

        /// <summary>
        /// Gets the parent of this group control or the last parent of this collection.
        /// </summary>
        public ControlContainer Parent
        {
            get { return _parent; }
            internal set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this collection allows multiple items.
        /// Mostly this is the Layout where this collection is a Layout's Body collection
        /// </summary>
        public bool AllowMultipleItems
        {
            get { return _allowMultipleItems; }
        }
        /// <summary>
        /// Gets a boolean value indicating whether this class created to be used in table.
        /// GroupControls and PopupControls are not allowed in this class (editor needs it).
        /// </summary>
        public bool AllowOnlyTableRowControls
        {
            get
            {
                return RestrictionMode == ControlRestrictionMode.TableChild;
            }
        }

        public bool AllowMultipleColumns
        {
            get
            {
                return !AllowOnlyTableRowControls;
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this collection is valid (all containing controls must be valid).
        /// </summary>
        public bool IsValid
        {
            get
            {
                foreach (var control in this)
                {
                    if (!control.IsValid)
                    {
                        return false;
                    }
                }
                return true;
            }
        }       
        #endregion
    }

    /// <summary>
    /// Represents a collection of controls.
    /// </summary>
    public class BaseControlCollection : BaseControlCollection<BaseControl>
    {
        internal BaseControlCollection(bool allowMultiple, ControlRestrictionMode restrictionMode = ControlRestrictionMode.None) : base(allowMultiple, restrictionMode) { }

        public BaseControl GetControlByName(string name)
        {
            var controls = ControlContainer.GetControls(
                c =>
                    {
                        // Names are compared ignoring case. Only the first match is returned, or
                        // null when there is none.
                        return StringComparer.OrdinalIgnoreCase.Equals(c.Name.TypedValue, name);
                    }, true, this);

            return (controls.Count > 0) ? controls[0] : null;
        }

        public List<BaseControl> GetControls()
        {
            return ControlContainer.GetControls(c => true, true, this);
        }

        /// <summary>
        /// Gets an unique name based on the specified kind of control (e.g TextControl1 is already used, then TextControl2)
        /// </summary>
        public static string GetUniqueName(IEnumerable<BaseControl> controls, ControlKind kind, int index = 1)
        {
            // The enum member name is the base, so ControlKind.TextControl yields textControl1,
            // textControl2, and so on.
            return GetUniqueName(controls, Enum.GetName(typeof(ControlKind), kind), index, new List<string>());
        }

        public static string GetUniqueName(IEnumerable<BaseControl> controls, string baseName, int index = 1, List<string> alreadyHandledNames = null)
        {
            string baseNamePart = baseName;

            // Trailing digits are stripped and the first letter is lowered only on the first call.
            // Recursive calls pass the already stripped base with a higher index. For example,
            // "Question12" becomes "question", then "question1" is tried. An empty base, or one
            // made only of digits, becomes "_", giving "_1".
            if (index == 1)
            {
                // strip off numerical ending (i.e. NamedObject1 should just be NamedObject)
                baseNamePart = "_";
                if (!string.IsNullOrEmpty(baseName))
                {
                    int pos = baseName.Length-1;
                    while (pos >= 0 && Char.IsDigit(baseName, pos))
                    {
                        pos--;
                    }
                    if (pos >= 0)
                    {
                        baseNamePart = Char.ToLower(baseName[0]) + baseName.Substring(1, pos);
                    }
                }
            }

            string name = baseNamePart + index;
            // A candidate is rejected if any control matches it ignoring case, or if
            // alreadyHandledNames contains it with exact case. Each rejected candidate adds one
            // level of recursion.
            if (ControlContainer.GetControls(c => StringComparer.OrdinalIgnoreCase.Equals(c.Name.TypedValue, name), true, controls).Count == 0)
            {
                if (alreadyHandledNames == null || !alreadyHandledNames.Contains(name))
                {
                    return name;
                }
            }

            return GetUniqueName(controls, baseNamePart, index + 1, alreadyHandledNames);
        }

        /// <summary>
        /// Gets an unique name based on the specified kind of control (e.g TextControl1 is already used, then TextControl2)
        /// </summary>
        public string GetUniqueName(ControlKind kind, int index = 1)
        {
            return BaseControlCollection.GetUniqueName(this, kind, index);
        }

        /// <summary>
        /// Gets an unique name based on the specified base name (e.g _1 is already used, then _2)
        /// </summary>
        public string GetUniqueName(string baseName, int index = 1, List<string> alreadyHandledNames = null)
        {
            return BaseControlCollection.GetUniqueName(this, baseName, index, alreadyHandledNames);
        }

        /// <summary>
        /// Sets names of controls that do not have a name
        /// </summary>
        public void SetNames()
        {
            // The unnamed controls are collected before any renaming. Each new name is checked
            // against the collection, which already holds the names given earlier in this loop, so
            // no two controls receive the same name.
            var controls = ControlContainer.GetControls(c => string.IsNullOrEmpty(c.Name.TypedValue), true, this);
            foreach (var control in controls)
            {
                control.Name.SetTypedExplicit(this.GetUniqueName(control.Kind));
            }
        }

        /// <summary>
        /// Copies the contents of this collection to the specified other collection.
        /// </summary>
        public void CopyTo(BaseControlCollection other, bool insideTemplate = false)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // The target is cleared first. Clones are added through Add, so the target's own
            // restriction, parent and template rules apply. If a clone is rejected, the target is
            // left partly filled.
            other.Clear();
            foreach (BaseControl control in this)
            {
                other.Add(control.Clone(insideTemplate));
            }
        }
    }
}
