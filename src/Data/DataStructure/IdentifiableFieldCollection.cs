/*
 * Holds the fields of a data block by name and creates each one on demand with the data factory.
 * Each new field is wired to the block, to the main data owner and to the collection's change
 * notification. Rule state is set up lazily from the check mode: a field that is not yet
 * initialised has its rules started in Checking mode or is set off route in Checked mode, both
 * when it is created and when it is later fetched through GetItem. Every field change is raised
 * again on the collection as a child change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class IdentifiableFieldCollection : NamedDataObjectCollection<Field>, IFieldCollection, INotifyFieldChange
  {
    const string xmlElementName = "Fields";
    private DataBlock _parentBlock;

    protected internal IdentifiableFieldCollection(DataBlock parentBlock) :
      base(parentBlock.OwnerName)
    {
      System.Diagnostics.Contracts.Contract.Requires(parentBlock != null);
      _parentBlock = parentBlock;
    }

    protected override Field CreateItem(IObjectDefinition definition,
      CheckMode mode)
    {
      var fielddef = definition as IFieldDefinition;
      var field = CreateField(fielddef);
      InitField(field, mode);
      return field;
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
    /// Creates a field.
    /// </summary>
    /// <param name="fielddef">The fielddef.</param>
    protected virtual Field CreateField(IFieldDefinition fielddef)
    {
      return DataFactory.CreateField(ParentBlock.OwnerName, fielddef);
    }


    /// <summary>
    /// A field takes the value current when it is created, and this code does not pass later
    /// changes on to it.
    /// </summary>
    protected virtual void SetMainDataOwner(Field field)
    {
      field.MainDataOwner = MainDataOwner;
    }


    protected virtual void InitField(Field field, CheckMode mode)
    {
      SetMainDataOwner(field);
      field.Parent = ParentBlock;
      // add to notification chain
      field.Changed += new EventHandler<FieldChangedEventArgs>(field_Changed);
      CheckIfNeeded(field, mode);
    }

    protected virtual void CheckIfNeeded(Field field, CheckMode mode)
    {
      // Fields that are already initialised and a null result are left alone, and modes other than
      // Checking and Checked do nothing, so repeated lookups do not restart the rules.
      if ((field != null) && (!field.IsInitialized))
      {
        switch (mode)
        {
          case CheckMode.Checking:
            field.InitExecuteRules();
            break;
          case CheckMode.Checked:
            field.SetOffRoute();
            break;
        }
      }
    }

    public override INamedDataObject GetItem(string name, CheckMode mode,
      bool mustExist)
    {
      // Also applies CheckIfNeeded to a field that already existed, so a field created under one
      // mode is brought up to date when fetched under Checking or Checked. The cast gives null
      // when the item is not a Field.
      var result = base.GetItem(name, mode, mustExist) as Field;
      CheckIfNeeded(result, mode);

      return result;
    }

    /// <summary>
    /// Gets or sets the main data owner.
    /// </summary>
    /// <value>The main data owner.</value>
    protected internal IMainDataOwner MainDataOwner
    {
      get;
      set;
    }

    /// <summary>
    /// The sender's own arguments are dropped, so listeners on the collection see only a Child
    /// change.
    /// </summary>
    private void field_Changed(object sender, FieldChangedEventArgs e)
    {
      NotifyChange();
    }

    IEnumerator<IField> IFieldCollection.GetCreatedItems()
    {
      return ((IEnumerable<IField>)this).GetEnumerator();
    }

    public void WriteXml(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter)
    {
      // if the data should be written in a hierarchical record structure,
      // also write the 'Fields' element.
      bool onFieldElement = (mode == XmlRecordWriteMode.HierarchicalRecord) && (Count > 0);
      if (onFieldElement)
      {
        writer.WriteStartElement(xmlElementName);
      }
      if (Count > 0)
      {
        var enumerator = ((IFieldCollection)this).GetCreatedItems();
        enumerator.Reset();
        while (enumerator.MoveNext())
        {
          enumerator.Current.WriteXml(writer, mode, kind, fieldKindFilter);
        }
      }

      if (onFieldElement)
      {
        writer.WriteEndElement();
      }
    }

    IEnumerator<IField> IEnumerable<IField>.GetEnumerator()
    {
      return new EnumeratorConvertor<Field, IField>(GetEnumerator());
    }

    #region INotifyFieldChange Members

    /// <summary>
    /// Occurs when a field is changed
    /// </summary>
    public event EventHandler<FieldChangedEventArgs> Changed;
    /// <summary>
    /// Use this function to signal a change in a field of <see cref="IdentifiableFieldCollection"/>.
    /// The properties of <see cref="IdentifiableFieldCollection"/> will also fire a Changed event.
    /// </summary>
    protected internal void NotifyChange()
    {
      NotifyChange(new FieldChangedEventArgs(FieldChangedProperty.Child));
    }

    /// <summary>
    /// Use this function to signal a change in a descendant property of <see cref="IdentifiableFieldCollection"/>.
    /// </summary>
    /// <param name="e">FieldChangedEventArgs</param>
    protected internal void NotifyChange(FieldChangedEventArgs e)
    {
      if (Changed != null)
      {
        Changed.Invoke(this, e);
      }
    }
    #endregion

    /// <summary>
    /// Both enumerations run over the created fields and differ only in the flag passed to
    /// DataFieldEnumerable: true here and false in GetDataFields.
    /// </summary>
    public IEnumerable<IDataField> GetAllDataFields()
    {
      return new DataFieldEnumerable(((IFieldCollection)this).GetCreatedItems(), true);
    }

    public IEnumerable<IDataField> GetDataFields()
    {
      return new DataFieldEnumerable(((IFieldCollection)this).GetCreatedItems(), false);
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
      if (reader.IsStartElement(xmlElementName))
      {
        // Captured before ReadStartElement because an empty element has no end tag to read.
        var isEmptyElement = reader.IsEmptyElement;

        // Read in all attributes and elements
        reader.ReadStartElement();

        if (!isEmptyElement)
        {
          while (Field.IsFieldAhead(reader, out var identifier))
          {
            // With an unchanged rules checksum, every stored field is fetched or created and then
            // read. After a change, the third argument is false and only a field that is found and
            // is a data field gets read; any other element is skipped to the next field.
            var field = ParentBlock.GetLocalObject(ObjectStructure.Field, identifier, !rulesChecksumChanged) as Field;
            if (!rulesChecksumChanged || (field != null && field.Definition.FieldKind == FieldKind.DataField))
            {
              field.ReadXml(reader, true, rulesChecksumChanged);
            }
            else
            {
              Field.ReadToNextField(reader);
            }
          }

          reader.ReadEndElement();
        }
      }
    }

    protected internal virtual void FinalizeReadXml()
    {
      foreach (var field in this)
      {
        field.FinalizeReadXml();
      }
    }
  }
}
