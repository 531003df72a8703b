using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// Container of iField objects.
  /// </summary>
  /// <remarks>
  /// This class is used to create collections of <see cref="IField"/> that are created on the fly.
  /// In stead of creating all elements of ifield in the collection on their creation,
  /// the collection only contains those fields that are already created.
  /// 
  /// The existence of a field is controlled by the related <see cref="ArrayField"/>.
  /// The method of the <see cref="ArrayField"/> that calculates which <see cref="IField"/> should exist
  /// is <see cref="ArrayField.CreateField"/>.
  /// </remarks>
  public class HierarchicalFieldCollection : FieldCollection
  {
    private ArrayField _arrayField;
    private int _currentDefinitionIndex;

    /// <summary>
    /// The cursor starts at -1, before the first definition, so the first CreateNextField searches
    /// from the beginning.
    /// </summary>
    protected internal HierarchicalFieldCollection(ArrayField fieldCreator) : base(true)
    {
      System.Diagnostics.Contracts.Contract.Requires(fieldCreator != null);

      _arrayField = fieldCreator;
      _currentDefinitionIndex = -1;
    }

    /// <summary>
    /// gets a field based upon an index. Fields are lazily created when this method is called. 
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="allowCreate">if allowCreate is set to false, the field can only be retrieved when it is already created.</param>
    /// <returns>the <see cref="IField"/> or null if not found</returns>
    protected internal override IField GetField(int index, bool allowCreate)
    {
      var field = base.GetField(index, allowCreate);
      if (field == null & allowCreate && index >= MinIndex)
      {
        //fill the collection with more fields
        int definitionIndex = index - MinIndex;
        // The requested slot lies below the cursor, so that definition was already passed. Only
        // that one field is recreated and stored in its slot instead of walking forward. For
        // example, MinIndex 1 and index 2 give definitionIndex 1.
        if (definitionIndex < _currentDefinitionIndex)
        {
          var definitionField = ((ICreateField)_arrayField).CreateField(definitionIndex);
          SetField(definitionField, definitionIndex);
          field = definitionField;
        }
        else
        {
          do
          {
            field = CreateNextField();
          } while (field != null && Count - 1 + MinIndex < index);
        }
      }
      return field;
    }

    /// <summary>
    /// Same rule as the check collection: when no definition or no field is found, the upper bound
    /// is fixed once at Count - 1 + MinIndex.
    /// </summary>
    internal Field CreateNextField()
    {
      Field field = null;
      var found = _arrayField.FindNextDefinitionIndex(ref _currentDefinitionIndex);
      if (found) 
      {
        field = ((ICreateField)_arrayField).CreateField(_currentDefinitionIndex);
      }
      if (found && field != null) 
      {
        AddField(field);
      } 
      else if (!HasMaxIndex) 
      { 
        SetMaxIndex(Count - 1 + MinIndex); 
      }
      return field;
    }

    /// <summary>
    /// Moves to definition index.
    /// </summary>
    internal bool MoveTo(int definitionIndex)
    {
      if (_currentDefinitionIndex < definitionIndex)
      {
        do { } 
        while ((CreateNextField() != null) && (_currentDefinitionIndex < definitionIndex));
      }
      return (_currentDefinitionIndex == definitionIndex);
    }

    protected internal virtual void ForgetCheckInformation()
    {
      var enumerator = ((IFieldCollection)this).GetCreatedItems();
      enumerator.Reset();
      while (enumerator.MoveNext())
      {
        (enumerator.Current as Field).ForgetCheckInformation();
      }
    }

    protected internal void ReadXml(XmlReader reader, bool rulesChecksumChanged)
    {
      // Counts the field elements actually read. Surplus created fields are then deleted from the
      // end so Count matches the XML. For example, 5 created and 3 read deletes the last two, and
      // 0 read clears the collection.
      int count = 0;
      if (reader.IsStartElement(ElementName))
      {
        var isEmptyElement = reader.IsEmptyElement;

        // Read in all attributes and elements
        reader.ReadStartElement();

        if (!isEmptyElement)
        {
          while (Field.IsFieldAhead(reader, out string name))
          {
            (_arrayField.Parent.GetLocalObject(ObjectStructure.Field, name) as Field)
              .ReadXml(reader, true, rulesChecksumChanged);
            count++;
          }

          reader.ReadEndElement();
        }
      }
      if (count < Count)
      {
        if (count == 0)
        {
          Clear();
        }
        else
        {
          do
          {
            Delete(MinIndex + Count - 1);
          } while (Count > count);
        }
      }
    }

    /// <summary>
    /// Delete, Insert and Clear each reset the cursor, so the next created field follows the last
    /// one held.
    /// </summary>
    public override void Delete(int index)
    {
      base.Delete(index);
      UpdateDefinitionIndex();
    }

    public override void Insert(int index)
    {
      base.Insert(index);
      UpdateDefinitionIndex();
    }

    public override void Clear()
    {
      base.Clear();
      UpdateDefinitionIndex();
    }

    private void UpdateDefinitionIndex()
    {
      // The cursor equals the last held position. After Clear it is -1; with 4 items it is 3.
      _currentDefinitionIndex = Count - 1;
    }

  }
}
