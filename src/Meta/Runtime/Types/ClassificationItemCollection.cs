/*
 * Holds the children of one classification node, or top-level items when Parent is null. Items are
 * keyed by name through the base collection and by local code through a hashtable. Adding an item
 * stamps it with this collection's parent and classification type. GetItem resolves a full code by
 * splitting off one local code per level and descending into the matching child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class ClassificationItemCollection : IdentifiableSerializableObjectCollection<ClassificationItem, IClassificationItem>, IClassificationItemCollection {
    private ClassificationType _classificationType;
    private ClassificationItem _parent;
    /// <summary>
    /// Maps each item's local code to its list position.
    /// </summary>
    private Hashtable _localCodes;

    internal ClassificationItem Parent {
      get {
        return _parent;
      }
      set {
        _parent = value;
      }
    }

    /// <summary>
    /// A null value is stored but not pushed to the items. This lets the empty collection made in
    /// an item's constructor take the still-null type.
    /// </summary>
    internal ClassificationType ClassificationType {
      get {
        return _classificationType;
      }
      set {
        _classificationType = value;
        if (value != null) {
          foreach (ClassificationItem item in Items) {
            item.ClassificationType = value;
          }
        }
      }
    }

    internal ClassificationItemCollection() : base(false) {
      _localCodes = new Hashtable();
    }

    /// <summary>
    /// Items that are not ClassificationItem instances are ignored. A repeated or null local code
    /// makes the Hashtable throw.
    /// </summary>
    public override void Add(IClassificationItem item) {
      ClassificationItem itemObj = item as ClassificationItem;
      if (itemObj != null) {
        itemObj.ClassificationType = this.ClassificationType;
        itemObj.Parent = Parent;
        base.Add(item);
        _localCodes.Add(item.LocalCode, Count - 1);
      }
    }
    
    public int IndexOfLocalCode(string localCode) {
      object key = _localCodes[localCode];
      if (key == null) {
        return -1;
      } else {
        return (int)key;
      }
    }

    protected override ClassificationItem GetNextItem(XmlReader reader) {
      return ClassificationItem.ClassificationItemAhead(reader) ? new ClassificationItem() : null;
    }

    protected override string XmlStartElementName {
      get { 
        return "ClassificationItemCollection";
      }
    }

    /// <summary>
    /// Each child is measured against the same parentKeyLength. The result is the largest length
    /// found, or parentKeyLength when there are no items.
    /// </summary>
    internal int Init(PritaNor.Blaise.Meta.Model.IClassificationItemCollection oldItems, int parentKeyLength, IClassificationLevelCollection levels, int level) {
      int keyLength = parentKeyLength;
      if (oldItems != null) {
        foreach (IBaseClassificationItem oldItem in oldItems) {
          ClassificationItem newItem = new ClassificationItem();
          keyLength = Math.Max(keyLength, newItem.Init(oldItem, parentKeyLength, levels, level));
          Add(newItem);
        }
      }
      return keyLength;
    }

    internal int LevelIndex {
      get {
        return (Parent != null) ? (Parent.LevelIndex + 1) : 0;
      }
    }

    /// <summary>
    /// Returns null once the depth passes the defined levels; Split then falls back to '.'.
    /// </summary>
    internal ClassificationLevel Level {
      get {
        if (LevelIndex < _classificationType.Levels.Count) {
          return _classificationType.Levels[LevelIndex] as ClassificationLevel;
        }
        return null;
      }
    }

    private bool Split(string value, out string localCode, out string childCode) {
      if (Level != null) {
        return Level.Split(value, out localCode, out childCode);
      } else {
        return ClassificationLevel.Split(value, out localCode, out childCode, false, '.');
      }
    }

    /// <summary>
    /// With '.' separators, "1.2" splits into local code "1" and child code "2". The lookup finds
    /// item "1", then asks its children for "2". An empty child code returns the item itself, and
    /// any miss returns null.
    /// </summary>
    internal ClassificationItem GetItem(string value) {
      string localCode, childCode;
      if (Split(value, out localCode, out childCode)) {
        int index = IndexOfLocalCode(localCode);
        if (index == -1) { // Workaround: Split should appear to be case insensitive
          index = IndexOf(localCode);
        }
        if (index >= 0) {
          ClassificationItem result = IdentifiableItems[index];
          if (string.IsNullOrEmpty(childCode)) {
            return result;
          } else {
            return result.GetItem(childCode);
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Only the local codes of this collection's own items go in, in GetSortedKeys order.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum) {
      IEnumerable<string> keys = GetSortedKeys();
      foreach (string key in keys) {
        int index = IndexOf(key);
        if (index >= 0) {
          Items[index].UpdateChecksum(checksum);
        }
      }
    }

    #region IClassificationItemCollection

    int IClassificationItemCollection.Count {
      get {
        return Count;
      }
    }

    IClassificationItem IClassificationItemCollection.this[int index] {
      get {
        return this[index];
      }
    }

    #endregion
  }
}
