/*
 * Collection of library references, stored in XML under a LibraryReferenceCollection element whose
 * items are recognised by LibraryReference.LibraryReferenceAhead. Init converts model references
 * one by one and looks each referenced library up by file name through the provider to copy its
 * checksums. UpdateChecksum takes in every reference in collection order.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
  public class LibraryReferenceCollection : IdentifiableSerializableObjectCollection<LibraryReference, ILibraryReference>, ILibraryReferenceCollection
  {
    private const string xmlElementName = "LibraryReferenceCollection";

    public LibraryReferenceCollection() { }

    #region SerializableObject Members

    protected override LibraryReference GetNextItem(XmlReader reader)
    {
      return LibraryReference.LibraryReferenceAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return xmlElementName; }
    }
    #endregion

    public void Init(PritaNor.Blaise.Meta.Model.ILibraryReferenceCollection oldReferences, IMetaEntityProvider provider)
    {
      foreach (PritaNor.Blaise.Meta.Model.ILibraryReference oldReference in oldReferences)
      {
        LibraryReference newReference = new LibraryReference();
        newReference.Init(oldReference);
        // The provider is checked inside the loop, so an empty model collection with a null
        // provider raises no error.
        if (provider == null)
        {
          throw new ArgumentNullException("provider");
        }
        IPreparedLibrary referredLibrary = provider.GetLibrary(newReference.FileName);
        // When the provider returns no library, the reference is still added, with both checksums
        // left null.
        if (referredLibrary != null)
        {
          newReference.TypeChecksum = referredLibrary.TypeChecksum;
          newReference.DataChecksum = referredLibrary.DataChecksum;
        }
        Add(newReference);
      }
    }

    #region checksums
    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
    {
      // References are taken in collection order, so reordering them changes the resulting
      // checksum.
      foreach (LibraryReference reference in this)
      {
        reference.UpdateChecksum(checksum, kind);
      }
    }
    #endregion

    #region ILibraryReferenceCollection Members

    int ILibraryReferenceCollection.Count
    {
      get { return base.Count; }
    }

    ILibraryReference ILibraryReferenceCollection.this[int index]
    {
      get { return base[index]; }
    }

    #endregion
  }
}
