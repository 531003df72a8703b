using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// Container of <see cref="IBaseCheck"/> objects.
  /// </summary>
  /// <remarks>
  /// This class is used to create collections of <see cref="IBaseCheck"/> that are created on the fly.
  /// In stead of creating all elements of <see cref="IBaseCheck"/> in the collection on their creation,
  /// the collection only contains those checks that are already created.
  /// 
  /// The existence of a check is controlled by the related <see cref="ArrayCheck"/>.
  /// The method of the <see cref="ArrayCheck"/> that calculates which <see cref="IBaseCheck"/> should exist
  /// is <see cref="ArrayCheck.CreateCheck"/>.
  /// </remarks>
  public class HierarchicalCheckCollection : CheckCollection
  {
    private ArrayCheck _arrayCheck;
    private int _currentDefinitionIndex;

    /// <summary>
    /// The cursor starts at -1, before the first definition, so the first CreateNextCheck searches
    /// from the beginning.
    /// </summary>
    protected internal HierarchicalCheckCollection(ArrayCheck checkCreator)
      : base(true)
    {
      System.Diagnostics.Contracts.Contract.Requires(checkCreator != null);

      _arrayCheck = checkCreator;
      _currentDefinitionIndex = -1;
    }

    /// <summary>
    /// gets a check based upon an index. Checks are lazily created
    /// when this method is called. 
    /// </summary>
    /// <param name="index">the index or error number of the <see cref="IBaseCheck"/>
    /// </param>
    /// <param name="allowCreate">
    /// if allowCreate is set to false, the check can only be retrieved when it is already created.
    /// </param>
    /// <returns>the <see cref="IBaseCheck"/> or null if not found</returns>
    protected internal override ICheck GetCheck(int index, bool allowCreate)
    {
      var check = base.GetCheck(index, allowCreate);
      // Checks are created only when the base lookup misses, creation is allowed and index is not
      // below MinIndex. Checks are then created in definition order until the one at index exists
      // or no definitions remain, and null is returned in that case.
      if (check == null & allowCreate && index >= MinIndex)
      {
        //fill the collection with more checks
        do
        {
          check = CreateNextCheck();
        } while (check != null && Count - 1 + MinIndex < index);
      }
      return check;
    }

    /// <summary>
    /// Moves _currentDefinitionIndex to the next definition the array check reports. When none is
    /// left, or creation yields null, the upper bound is fixed once at the last created item. For
    /// example, MinIndex 1 with 3 checks gives a max index of 3.
    /// </summary>
    internal Check CreateNextCheck()
    {
      Check check = null;
      var found = _arrayCheck.FindNextDefinitionIndex(ref _currentDefinitionIndex);
      if (found)
      {
        check = ((ICreateCheck)_arrayCheck).CreateCheck(_currentDefinitionIndex);
      }
      if (found && check != null) 
      {
        AddCheck(check);
      } 
      else if (!HasMaxIndex) 
      { 
        SetMaxIndex(Count - 1 + MinIndex); 
      }
      return check;
    }

    /// <summary>
    /// Creates checks until the cursor reaches or passes definitionIndex, and never moves it
    /// backward. Returns true only when the cursor lands exactly on definitionIndex.
    /// </summary>
    internal bool MoveTo(int definitionIndex)
    {
      if (_currentDefinitionIndex < definitionIndex)
      {
        do { } 
        while ((CreateNextCheck() != null) && (_currentDefinitionIndex < definitionIndex));
      }
      return _currentDefinitionIndex == definitionIndex;
    }

    /// <summary>
    /// Only checks already created are visited; checks not yet created are left untouched.
    /// </summary>
    protected internal virtual void ForgetCheckInformation()
    {
      var enumerator = ((ICheckCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        (enumerator.Current as Check).ForgetCheckInformation();
      }
    }

    protected internal virtual void InitCheck()
    {
      var enumerator = ((ICheckCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        (enumerator.Current as Check).InitCheck();
      }
    }

    protected internal virtual void FinalizeCheck()
    {
      var enumerator = ((ICheckCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        (enumerator.Current as Check).FinalizeCheck();
      }
    }

    protected internal virtual void SetIrrelevant()
    {
      var enumerator = ((ICheckCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        (enumerator.Current as Check).SetIrrelevant();
      }
    }

    protected internal void ReadXml(XmlReader reader, bool rulesChecksumChanged)
    {
      // Created checks are dropped before reading. Each check element is resolved by name through
      // the parent block of the array check.
      Clear();
      _currentDefinitionIndex = -1;

      if (reader.IsStartElement(ElementName))
      {
        // This must be read before ReadStartElement moves past the tag, because a self-closing
        // element has no end tag to read.
        var isEmptyElement = reader.IsEmptyElement;

        // Read in all attributes and elements
        reader.ReadStartElement();

        if (!isEmptyElement)
        {
          while (Check.IsCheckAhead(reader, out string name))
          {
            (_arrayCheck.Parent.GetLocalObject(ObjectStructure.Check, name) as Check)
              .ReadXml(reader, true, rulesChecksumChanged);
          }

          reader.ReadEndElement();
        }
      }
    }

    protected internal void FinalizeReadXml()
    {
      var enumerator = ((ICheckCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        (enumerator.Current as Check).FinalizeReadXml();
      }
    }
  }
}
