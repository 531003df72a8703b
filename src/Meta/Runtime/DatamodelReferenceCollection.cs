using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Describes a collection of <see cref="DatamodelReference"/> instances.
  /// </summary>
  public class DatamodelReferenceCollection : IdentifiableSerializableObjectCollection<DatamodelReference, IDatamodelReference>,
                                              IDatamodelReferenceCollection
  {

    /// <summary>
    /// Name of the xml element that stores the list of references.
    /// </summary>
    private const String xmlElementName = "DatamodelReferenceCollection";

    #region Construction
    public DatamodelReferenceCollection()
    {
    }
    #endregion Construction

    protected override DatamodelReference GetNextItem(XmlReader reader)
    {
      return DatamodelReference.DatamodelReferenceAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return xmlElementName; }
    }

    /// <summary>
    /// Copies the specified references. And attempts to fill the checksums (necessary for backwards compatibility).
    /// </summary>
    /// <param name="oldReferences">The datamodel references.</param>
    /// <param name="provider">The provider that supplies the IPreparedDatamodel instances.</param>
    public void Init(IDataModelReferenceCollection oldReferences, IMetaEntityProvider provider)
    {
      // Each reference copies its file information first; its checksums are then taken from the
      // datamodel the provider returns for that file.
      foreach (IDataModelReference reference in oldReferences)
      {
        DatamodelReference newReference = new DatamodelReference();
        newReference.Init(reference);

        // The check sits inside the loop, so an empty reference collection with a null provider
        // does not throw.
        if (provider == null)
          throw new ArgumentNullException("provider");
          
        IPreparedDatamodel datamodel = provider.GetDatamodel(newReference.FileName);

        // When the provider finds no datamodel, the reference keeps null checksums and is still
        // added.
        if (datamodel != null)
        {
          newReference.DataChecksum = datamodel.DataChecksum;

          IMultiModePreparedDatamodel multiMode = datamodel as IMultiModePreparedDatamodel;
          if (multiMode != null)
          {
            // A multi-mode datamodel also stores a checksum per mode, so HasIdenticalDataChecksum
            // can compare mode by mode.
            newReference.Init(multiMode.Modes);
          }
        }

        Add(newReference);
      }
    }

    #region Internal Methods

    internal void UpdateChecksum(Checksum checksum)
    {
      // Adds every reference in collection order, so reordering the references changes the
      // checksum.
      foreach (IDatamodelReference reference in this)
      {
        ((DatamodelReference)reference).UpdateChecksum(checksum);
      }
    }

    #endregion Internal Methods

    #region IIDCARSDatamodelReferenceObjectCollection Members

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <value>The count.</value>
    int IDatamodelReferenceCollection.Count
    {
      get { return base.Count; }
    }

    /// <summary>
    /// Gets the <see cref="IDatamodelReference"/> with the specified index.
    /// </summary>
    /// <value></value>
    IDatamodelReference IDatamodelReferenceCollection.this[int index]
    {
      get { return base[index]; }
    }

    #endregion
  }
}
