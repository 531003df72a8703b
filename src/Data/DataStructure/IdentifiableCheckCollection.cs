/*
 * Holds the checks of one data block by name and creates each one on demand through CreateItem. A
 * definition with parameters becomes an array check and any other definition becomes a base check.
 * While checks are created, the collection keeps a running total of base checks and gives each new
 * check the count of those before it, so an error number can later be traced back through nested
 * array checks to a single check. Each created check is linked to the parent block, and its
 * Changed event is raised again by the collection's own Changed event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// Container of <see cref="IBaseCheck"/> objects.
  /// </summary>
  public class IdentifiableCheckCollection : NamedDataObjectCollection<Check>, ICheckCollection, INotifyChange
  {
    const string xmlElementName = "Checks";

    /// <summary>
    /// Running total of base checks for the checks created so far. It starts at 0 and turns null
    /// for good once a definition has no base check count, because the HasValue test then fails for
    /// every later check.
    /// </summary>
    private int? _basecheckcount;
    private DataBlock _parentBlock;

    protected internal IdentifiableCheckCollection(DataBlock parentBlock) : base(parentBlock.OwnerName)
    {
      System.Diagnostics.Contracts.Contract.Requires(parentBlock != null);

      _parentBlock = parentBlock;
      _basecheckcount = 0;
    }

    /// <summary>
    /// Gets the parent block.
    /// </summary>
    /// <value>The parent block.</value>
    protected internal DataBlock ParentBlock
    {
      get
      {
        return _parentBlock;
      }
    }

    /// <summary>
    /// Gets the base check count.
    /// </summary>
    /// <value>The base check count.</value>
    protected internal int? BaseCheckCount
    {
      get { return _basecheckcount; }
    }

    /// <summary>
    /// Create an array check.
    /// </summary>
    /// <param name="definition">Check definition</param>
    protected internal virtual ArrayCheck CreateArrayCheck(ICheckDefinition definition)
    {
      // Gets the total as it stands before CreateItem adds the current definition, which is the
      // number of base checks that come before this one.
      return new ArrayCheck(ParentName, definition, BaseCheckCount);
    }

    /// <summary>
    /// Creates the base check.
    /// </summary>
    /// <param name="definition">Check definition</param>
    protected internal virtual BaseCheck CreateBaseCheck(ICheckDefinition definition)
    {
      // Like an array check, a base check is given the total as it stands before its own
      // definition is counted.
      return new BaseCheck(ParentName, definition, BaseCheckCount);
    }

    protected override Check CreateItem(IObjectDefinition definition, CheckMode mode)
    {
      var checkdef = definition as ICheckDefinition;
      Check check;
      // create localobject and setup relations.
      if (checkdef.Parameters.Count > 0)
      {
        check = CreateArrayCheck(checkdef);
      }
      else
      {
        check = CreateBaseCheck(checkdef);
      }

      // in order to calculate the base checkcount (in order to be able to calc the
      // the error number of the check AND all following localcheckobjects (without parameters)
      // it is necessary to add all following BASECHECKS to each LOCALCHECK.
      if (checkdef.BaseCheckCount.HasValue && BaseCheckCount.HasValue)
      {
        // Example: definitions with 3 and then 2 base checks are created with preceding counts 0
        // and 3, and the total ends at 5.
        _basecheckcount = _basecheckcount + checkdef.BaseCheckCount.Value;
      }
      else 
      {
        _basecheckcount = null; // if one "indexed" check found, all bets are off!
      }
      // add local check to collection
      InitCheck(check, mode);
      return check;
    }

    protected virtual void InitCheck(Check check, CheckMode mode)
    {
      check.Parent = ParentBlock;
      // add to notification chain
      check.Changed += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(check_Changed);

      // With CheckMode.None the check is attached and subscribed but not initialised.
      if (mode != CheckMode.None)
      {
        check.InitCheck();
      }
    }

    /// <summary>
    /// Passes a check's change on to this collection's listeners with the same event arguments.
    /// </summary>
    void check_Changed(object sender, PropertyChangedEventArgs e)
    {
      NotifyChange(e);
    }

    /// <summary>
    /// Returns the first check in the sequence whose error range contains the number, or null when
    /// none does.
    /// </summary>
    private Check GetCheck(IEnumerable<ICheck> checks, int errorIndex)
    {
      foreach (var ch in checks)
      {
        var check = GetCheck(ch as Check, errorIndex);
        if (check != null) return check;
      }
      return null;
    }

    /// <summary>
    /// Matches when errorIndex lies just above the preceding count and within the base count: with
    /// a preceding count of 3 and a base count of 2, the numbers 4 and 5 match. A matching array
    /// check is searched again through its own checks, so only a base check or null comes back;
    /// null also comes back when either count is unknown.
    /// </summary>
    private Check GetCheck(Check check, int errorIndex)
    {
      if (check.PreceedingBaseCheckCount.HasValue)
      { 
        var precededingbasecc = check.PreceedingBaseCheckCount.Value;
        if (check.Definition.BaseCheckCount.HasValue)
        {
          var basecc = check.Definition.BaseCheckCount.Value;
          if (errorIndex > precededingbasecc 
              && errorIndex <= (precededingbasecc + basecc))
          {
            if (!(check is BaseCheck))
              return GetCheck((check as ArrayCheck).Checks,
                errorIndex);
            else
              return check;
          }
        }
      }
      return null;
    }

    public override INamedDataObject GetItem(string name, 
      CheckMode mode, bool mustExist)
    {
      // An error identifier becomes a number made from the characters between its first and last
      // character, and the check is then found across this collection by error number instead of
      // by name. Int32.Parse throws when those characters are not an integer.
      if (BaseCheck.IsErrorIdent(name))
      {
        int errorIndex = Int32.Parse(name.Substring(1, name.Length - 2));
        return GetCheck(this, errorIndex);
      }
      return base.GetItem(name, mode, mustExist);
    }

    IEnumerator<ICheck> ICheckCollection.GetCreatedItems()
    {
      return ((IEnumerable<ICheck>)this).GetEnumerator();
    }


    /// <summary>
    /// Writes the checks one after another with no enclosing element.
    /// </summary>
    void ICheckCollection.WriteXml(XmlWriter writer, XmlRecordWriteMode mode)
    {
      var enumerator = ((ICheckCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        enumerator.Current.WriteXml(writer, mode);
      }
    }

    IEnumerator<ICheck> IEnumerable<ICheck>.GetEnumerator()
    {
      return new EnumeratorConvertor<Check, ICheck>(GetEnumerator());
    }

    protected internal virtual void ForgetCheckInformation()
    {
      var enumerator = ((ICheckCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        (enumerator.Current as Check).ForgetCheckInformation();
      }
    }

    protected internal void WriteXml(XmlWriter writer, XmlRecordWriteMode mode)
    {
      // The enclosing element is written only for hierarchical records that hold at least one
      // check, so an empty collection writes nothing at all.
      bool onCheckElement = (mode == XmlRecordWriteMode.HierarchicalRecord) && (Count > 0);
      if (onCheckElement)
      {
        writer.WriteStartElement(xmlElementName);
      }
      if (Count > 0)
      {
        var enumerator = ((ICheckCollection)this).GetCreatedItems();
        enumerator.Reset();
        while (enumerator.MoveNext())
        {
          (enumerator.Current as Check).WriteXml(writer, mode);
        }
      }
      if (onCheckElement)
      {
        writer.WriteEndElement();
      }
    }

    protected internal void ReadXml(XmlReader reader, bool rulesChecksumChanged)
    {
      if (reader.IsStartElement(xmlElementName))
      {
        // Read before ReadStartElement because an empty element has no end tag, so ReadEndElement
        // must be skipped for it.
        var isEmptyElement = reader.IsEmptyElement;

        // Read in all attributes and elements
        reader.ReadStartElement();

        if (!isEmptyElement)
        {
          // Each check is looked up or created through the parent block by its identifier and then
          // reads its own content. The loop ends only once the reader is no longer on a check
          // element.
          while (Check.IsCheckAhead(reader, out var identifier))
          {
            (ParentBlock.GetLocalObject(ObjectStructure.Check, identifier) as Check)
              .ReadXml(reader, true, rulesChecksumChanged);
          }

          reader.ReadEndElement();
        }
      }
    }

    protected internal virtual void FinalizeReadXml()
    {
      foreach (var check in this)
      {
        check.FinalizeReadXml();
      }
    }

    #region ICheckCollection Members

    public IEnumerable<IBaseCheck> GetBaseChecks()
    {
      return new BaseCheckEnumerable(((ICheckCollection)this).GetCreatedItems());
    }

    #endregion

    #region INotifyChange Members

    public event EventHandler<PropertyChangedEventArgs> Changed;

    /// <summary>
    /// Does nothing when no handler is subscribed.
    /// </summary>
    protected internal void NotifyChange(PropertyChangedEventArgs e)
    {
      if (Changed != null)
      {
        Changed.Invoke(this, e);
      }
    }

    #endregion
  }
}
