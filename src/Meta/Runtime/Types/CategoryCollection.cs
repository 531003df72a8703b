/*
 * Keeps a data model's categories in insertion order, plus a sorted map from code to position. The
 * map lets a category be found by code and gives the smallest and largest codes directly. Init
 * builds the categories from model data and merges their text types. It then fills texts in a
 * second pass once the merged type is known.
 */
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class CategoryCollection: IdentifiableSerializableObjectCollection<Category, ICategory>, ICategoryCollection {
    /// <summary>
    /// Maps each category code to its list position. SortedList keeps the keys ascending, which
    /// MinValue and MaxValue rely on.
    /// </summary>
    private SortedList<int, int> _codeIndexes;
    
    internal CategoryCollection() : base(false) {
      _codeIndexes = new SortedList<int, int>();
    }
    
    /// <summary>
    /// maxcode starts at 0, so it stays 0 for an empty input or when every code is negative. Texts
    /// are initialised only after every category has contributed its type, because InitTexts needs
    /// the merged value. When that value is None, a Simple entry in the mode table still triggers
    /// the pass.
    /// </summary>
    internal EnumTextType Init(ICategoryCollection<IBaseCategory> categories, out int maxcode, Dictionary<string, EnumTextType> modeTextTypes, BasePreparedMetaEntity metaEntity) {
      EnumTextType textType = EnumTextType.None;
      maxcode = 0;
      foreach (IBaseCategory iCategory in categories) {
        Category category = new Category();
        SimpleTextCollection.UpdateEnumTextType(category.Init(iCategory, modeTextTypes), ref textType);
        if (category.Code > maxcode) {
          maxcode = category.Code;
        }
        Add(category);
      }

      bool containsSimpleTexts = textType == EnumTextType.Simple;
      if (textType == EnumTextType.None) {
        containsSimpleTexts = modeTextTypes != null && modeTextTypes.ContainsValue(EnumTextType.Simple);
      }
      if (containsSimpleTexts) {
        foreach (Category category in this) {
          category.InitTexts(textType, modeTextTypes, metaEntity);
        }        
      }

      return textType;
    }

    /// <summary>
    /// Records the new item at Count - 1, read after the base append. A repeated code makes
    /// SortedList.Add throw ArgumentException.
    /// </summary>
    public override void Add(ICategory item) {
      base.Add(item);
      _codeIndexes.Add(item.Code, Count - 1);
    } 

    public override void Clear() {
      base.Clear();
      _codeIndexes.Clear();
    }

    protected override Category GetNextItem(XmlReader reader) {
      Category result = new Category();
      return (result.IsStartElement(reader)) ? result : null;
    }

    protected override string XmlStartElementName {
      get {
        return "CategoryCollection";
      }
    }

    public int IndexOf(int code) {
      if (_codeIndexes.ContainsKey(code)) {
        return _codeIndexes[code];
      }
      return -1;
    }

    /// <summary>
    /// Visits items in GetSortedKeys order, looking each one up by key, and skips keys with no
    /// match.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind) {
      IEnumerable<string> keys = GetSortedKeys();
      foreach (string key in keys) {
        int index = IndexOf(key);
        if (index >= 0) {
          Items[index].UpdateChecksum(checksum, kind);
        }
      }      
    }

    #region INumericCollection

    /// <summary>
    /// Returns null for an empty collection; otherwise the lowest key. For example, codes 5, 1 and
    /// 3 give 1 here and 5 from MaxValue.
    /// </summary>
    public int? MinValue { 
      get {
        return (_codeIndexes.Count > 0) ? (int?)_codeIndexes.Keys[0] : null;
      }
    }

    public int? MaxValue {
      get {
        return (_codeIndexes.Count > 0) ? (int?)_codeIndexes.Keys[_codeIndexes.Count - 1] : null;
      }
    }

    int ICategoryCollection.Count {
      get {
        return Count;
      }
    }

    ICategory ICategoryCollection.this[int index] {
      get {
        return this[index];
      }
    }

    #endregion
  }
}
