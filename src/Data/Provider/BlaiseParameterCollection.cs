/*
 * Ordered list of BlaiseParameter objects for one command, reachable by position or by name. A
 * name lookup is a linear scan that ignores case under the invariant culture and returns the first
 * match. Add replaces a stored parameter that has the same name instead of appending, so names
 * added through Add stay unique, while unnamed parameters always append. Insert and the two
 * setters do no name check. Members taking object cast to BlaiseParameter, so values of other
 * types throw InvalidCastException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// Represents the SQL parameter or the Access parameters to be passed along with the Blaise [sole] command. Keeps a collection of various Parameter objects. 
  /// </summary>
  /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection"]/*' />
  [
     Editor("Microsoft.VSDesigner.Data.Design.DBParametersEditor, Microsoft.VSDesigner, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
     ListBindable(false)
  ]
  public sealed class BlaiseParameterCollection : DbParameterCollection
  {
    /// <summary>
    /// Command that owns the collection, supplied by the internal constructor.
    /// </summary>
    private BlaiseCommand _command;
    /// <summary>
    /// Backing list; a parameter's position here is its index in the collection.
    /// </summary>
    private List<BlaiseParameter> _parameterList;

    internal BlaiseParameterCollection(BlaiseCommand cmd)
    {
      _command = cmd;
      _parameterList = new List<BlaiseParameter>();
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.IsSynchronized"]/*' />
    override public bool IsSynchronized
    {
      get { return true; }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.IsFixedSize"]/*' />
    override public bool IsFixedSize
    {
      get { return false; }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.IsReadOnly"]/*' />
    override public bool IsReadOnly
    {
      get { return false; }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.SyncRoot"]/*' />
    override public Object SyncRoot
    {
      get { return null; }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.GetEnumerator"]/*' />
    override public System.Collections.IEnumerator GetEnumerator()
    {
      return _parameterList.GetEnumerator();
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Add"]/*' />
    public BlaiseParameter Add(string parameterName, DbType parameterType, int parameterSize, string sourceColumn)
    {
      // The Add overloads build a parameter and route it through Add(BlaiseParameter), so
      // same-name replacement applies to them too. The returned object is the one left in the
      // list.
      BlaiseParameter outParameter = new BlaiseParameter(parameterName, parameterType, parameterSize, sourceColumn);
      Add(outParameter);
      return outParameter;
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Add"]/*' />
    public BlaiseParameter Add(string parameterName, DbType parameterType, int parameterSize)
    {
      BlaiseParameter outParameter = new BlaiseParameter(parameterName, parameterType, parameterSize);
      Add(outParameter);
      return outParameter;
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Add"]/*' />
    public BlaiseParameter Add(string parameterName, DbType parameterType)
    {
      BlaiseParameter outParameter = new BlaiseParameter(parameterName, parameterType);
      Add(outParameter);
      return outParameter;
    }

    /// <summary>
    /// Adds the specified <see cref='BlaiseParameter'/> object to the <see cref='DbParameterCollection'/>.
    /// </summary>
    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Add2"]/*' />
    public int Add(BlaiseParameter parameter)
    {  
      // -1 means no parameter with this name is stored yet.
      int index = -1;

      // Null, empty or whitespace names skip the lookup and always append, so several unnamed
      // parameters can coexist. A null parameter throws NullReferenceException here.
      if (!String.IsNullOrWhiteSpace(parameter.ParameterName))
      {
        // Example: "@Id" stored at index 2, then adding "@ID" finds index 2, the new object
        // replaces the old one there, and 2 is returned.
        index = IndexOf(parameter.ParameterName);
      }

      if (index == -1)
      {
        index = _parameterList.Count;
        _parameterList.Add(parameter);
      }

      // After an append this stores the same object again at the new index; after a name match it
      // overwrites the earlier parameter.
      SetParameter(index, parameter);

      return index;
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Add1"]/*' />
    [EditorBrowsable(EditorBrowsableState.Never)]
    override public int Add(Object value)
    {
      // A null value casts to null and then fails in Add.
      return Add((BlaiseParameter)value);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.AddWithValue"]/*' />
    public BlaiseParameter AddWithValue(string parameterName, object value)
    {
      BlaiseParameter outParameter = new BlaiseParameter(parameterName, value);
      Add(outParameter);
      return outParameter;
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.AddRange"]/*' />
    public void AddRange(BlaiseParameter[] values)
    {
      // Each element goes through Add, so a name repeated within the array collapses to one entry
      // and the later element wins.
      for (int i = values.Length, j = 0; j < i; ++j)
      {
        Add(values[j]);
      }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.AddRange1"]/*' />
    public override void AddRange(System.Array values)
    {
      for (int i = values.Length, j = 0; j < i; ++j)
      {
        // Same rules as the typed overload; an element that is not a BlaiseParameter throws
        // InvalidCastException part way through, and the elements added before it stay in the
        // list.
        Add((BlaiseParameter)values.GetValue(j));
      }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Clear"]/*' />
    override public void Clear()
    {
      _parameterList.Clear();
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Contains"]/*' />
    override public bool Contains(string parameterName)
    {
      // Name test with the same case-insensitive rule as IndexOf.
      return -1 != IndexOf(parameterName);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Contains1"]/*' />
    override public Boolean Contains(Object value)
    {
      // Object test through List.Contains, which uses BlaiseParameter's Equals rather than the
      // name.
      return _parameterList.Contains((BlaiseParameter)value);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.CopyTo"]/*' />
    override public void CopyTo(Array array, int index)
    {
      // Always throws; enumerate with GetEnumerator instead.
      throw new NotSupportedException("CopyTo not supported.");
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Count"]/*' />
    override public int Count
    {
      get { return _parameterList.Count; }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.this"]/*' />
    public new BlaiseParameter this[string parameterName]
    {
      // An unknown name gives index -1, which makes the list indexer throw
      // ArgumentOutOfRangeException.
      get { return (BlaiseParameter)GetParameter(parameterName); }

      // Replaces only a parameter whose name is already stored. An unknown name throws instead of
      // adding.
      set { SetParameter(parameterName, value); }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.this1"]/*' />
    public new BlaiseParameter this[int index]
    {
      get { return (BlaiseParameter)GetParameter(index); }

      // Replaces the parameter at this position without checking its name, so this setter can
      // create a duplicate name.
      set { SetParameter(index, value); }
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.GetParameter"]/*' />
    protected override DbParameter GetParameter(string parameterName)
    {
      return GetParameter(IndexOf(parameterName));
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.GetParameter1"]/*' />
    protected override DbParameter GetParameter(int index)
    {
      return _parameterList[index];
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.IndexOf"]/*' />
    override public int IndexOf(string parameterName)
    {
      for (int index = _parameterList.Count, i = 0; i < index; ++i)
      {
        // string.Compare treats two nulls as equal, so a null name finds a stored parameter whose
        // name is null.
        if (string.Compare(parameterName, _parameterList[i].ParameterName, true, CultureInfo.InvariantCulture) == 0)
        {
          return i;
        }
      }
      return -1;
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.IndexOf1"]/*' />
    override public int IndexOf(Object value)
    {
      // Matches by object (Equals), not by name; returns -1 when absent.
      return _parameterList.IndexOf((BlaiseParameter)value);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Insert"]/*' />
    override public void Insert(int index, Object value)
    {
      // Inserts at any index from 0 to Count, shifting later parameters up, with no name check.
      _parameterList.Insert(index, (BlaiseParameter)value);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.Remove"]/*' />
    override public void Remove(Object value)
    {
      // Does nothing when the parameter is not in the list.
      _parameterList.Remove((BlaiseParameter)value);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.RemoveAt"]/*' />
    override public void RemoveAt(string parameterName)
    {
      // An unknown name gives -1, so RemoveAt throws ArgumentOutOfRangeException.
      RemoveAt(IndexOf(parameterName));
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.RemoveAt1"]/*' />
    override public void RemoveAt(int index)
    {
      _parameterList.RemoveAt(index);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.SetParameter"]/*' />
    protected override void SetParameter(string parameterName, DbParameter value)
    {
      SetParameter(IndexOf(parameterName), value);
    }

    /// <include file='doc\BlaiseCommand.uex' path='docs/doc[@for="BlaiseParameterCollection.SetParameter1"]/*' />
    protected override void SetParameter(int index, DbParameter value)
    {
      // Every setter and Add ends here; the index must already exist, and a value that is not a
      // BlaiseParameter throws InvalidCastException.
      _parameterList[index] = (BlaiseParameter)value;
    }

    internal void Unbind()
    {
    }
  }
}
