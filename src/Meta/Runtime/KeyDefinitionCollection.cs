/*
 * Holds the keys of a meta entity and exposes them to datamodel views. KeyDefinitionCollection is
 * filled either from the compiled model through Init or from XML through GetNextItem, and it can
 * feed its keys into a checksum. KeyDefinitionCollectionView copies the keys once, at
 * construction, wrapping each in a KeyDefinitionView bound to one PreparedDatamodelView.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using INameExpressionCollection = PritaNor.Blaise.Meta.Runtime.Expressions.INameExpressionCollection;
using NameExpressionCollection = PritaNor.Blaise.Meta.Runtime.Expressions.NameExpressionCollection;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Keys of a meta entity; each converted key shares the collection's entity and scope.
  /// </summary>
  internal class KeyDefinitionCollection : IdentifiableSerializableMetaEntityScopeCollection<KeyDefinition, IKeyDefinition>, IKeyDefinitionCollection
  {
    internal KeyDefinitionCollection() : base(false) { }

    #region Helper code

    /// <summary>
    /// The collection's MetaEntity and ObjectScope must be set before this call, since each new key
    /// copies them when it is created. A null source adds nothing.
    /// </summary>
    internal void Init(PritaNor.Blaise.Meta.Model.IKeyDefinitionCollection oldDefinitions)
    {
      if (oldDefinitions != null)
      {
        foreach (PritaNor.Blaise.Meta.Model.IKeyDefinition keyDefinition in oldDefinitions)
        {
          KeyDefinition definition = new KeyDefinition { MetaEntity = MetaEntity, ObjectScope = ObjectScope };
          definition.Init(keyDefinition);
          base.Add(definition);
        }
      }
    }
    #endregion

    #region SerializableCollection Members

    protected override KeyDefinition GetNextItem(System.Xml.XmlReader reader)
    {
      return KeyDefinition.KeyDefinitionAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "KeyDefinitionCollection"; }
    }
    #endregion

    #region Checksums

    /// <summary>
    /// Names are inserted in sorted, case-insensitive order so the checksum ignores declaration
    /// order; names differing only in case are fed in once.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum)
    {
      List<string> refNames = new List<string>();
      //sort them
      foreach (KeyDefinition definition in this)
      {
        // BinarySearch returns the bitwise complement of the insertion point when the name is
        // absent. For example, the names b, A, a give [b], then A goes in at ~(~0) = 0 to make [A,
        // b], and a is found at 0 and skipped.
        int index = refNames.BinarySearch(
          definition.Name,
          StringComparer.OrdinalIgnoreCase);
        if (index < 0)
          refNames.Insert(~index, definition.Name);
      }
      //do the update
      foreach (string name in refNames)
      {
        // The lookup is by name, so when two keys differ only in case, only the key that IndexOf
        // finds is fed in.
        int index = IndexOf(name);
        // Assumes IndexOf finds every name taken from this collection.
        base.Items[index].UpdateChecksum(checksum);
      }
      return;
    }
    #endregion

    /// <summary>
    /// Builds a key from its name and field names, adds it, and returns it.
    /// </summary>
    public IKeyDefinition Add(string keyname, List<string> fieldNames)
    {
      IKeyDefinition key = new KeyDefinition(keyname, fieldNames);
      this.Add(key);
      return key;
    }

    #region IKeyDefinitionCollection Members

    /// <summary>
    /// Explicit interface members forward to the base collection.
    /// </summary>
    int IKeyDefinitionCollection.Count
    {
      get { return base.Count; }
    }

    IKeyDefinition IKeyDefinitionCollection.this[int index]
    {
      get { return base[index]; }
    }

    #endregion
  }

  /// <summary>
  /// Read-only view wrapping each key definition for one datamodel view.
  /// </summary>
  internal class KeyDefinitionCollectionView : IdentifiableInterfaceCollection<KeyDefinitionView, IKeyDefinition>, IKeyDefinitionCollection
  {
    private PreparedDatamodelView _datamodelView;

    /// <summary>
    /// Keys are copied here in the source's order, so keys added to the source collection later do
    /// not appear in this view.
    /// </summary>
    internal KeyDefinitionCollectionView(KeyDefinitionCollection definition, PreparedDatamodelView datamodelView)
      : base(new List<KeyDefinitionView>())
    {
      _datamodelView = datamodelView;
      foreach (KeyDefinition keyDefinition in definition)
      {
        Add(new KeyDefinitionView(keyDefinition, datamodelView));
      }
    }

    public IKeyDefinition Add(string keyname, List<string> fieldNames)
    {
      // The new key is wrapped directly and is not added to any KeyDefinitionCollection, so it
      // exists only in this view.
      KeyDefinitionView key = new KeyDefinitionView(new KeyDefinition(keyname, fieldNames), _datamodelView);
      this.Add(key);
      return key;
    }
  }

  /// <summary>
  /// Exposes a key through a datamodel view; field expressions are wrapped lazily on first access
  /// and then reused.
  /// </summary>
  internal class KeyDefinitionView : IKeyDefinition, IIdentifiableObject
  {
    private KeyDefinition _definition;
    private PreparedDatamodelView _datamodelView;
    private NameExpressionCollectionView _fieldsView;

    internal KeyDefinitionView(KeyDefinition definition, PreparedDatamodelView datamodelView)
    {
      _definition = definition;
      _datamodelView = datamodelView;
    }

    public string Name
    {
      get { return _definition.Name; }
    }

    public KeyKind Kind
    {
      get { return _definition.Kind; }
    }

    public INameExpressionCollection Fields
    {
      get
      {
        if (_fieldsView == null)
        {
          // The datamodel view is passed for both context arguments.
          _fieldsView = new NameExpressionCollectionView(
            _definition.Fields as NameExpressionCollection, _datamodelView, _datamodelView);
        }
        return _fieldsView;
      }
    }

    #region IIdentifiable Members

    public string Key
    {
      get { return _definition.Key; }
    }

    /// <summary>
    /// A key seen through a view cannot be renamed.
    /// </summary>
    public void SetKey(string value)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
