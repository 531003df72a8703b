/*
 * Holds the locals of a data block by name, creates each one through the data factory, and
 * serialises them as a Locals XML element. Writing emits nothing when the collection is empty.
 * Reading gives each local element to the local the parent block returns for its identifier.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class IdentifiableLocalCollection:
    NamedDataObjectCollection<Local>
  {
    const string xmlElementName = "Locals";
    private DataBlock _parentBlock;

    internal IdentifiableLocalCollection(DataBlock parentBlock) :
      base(parentBlock.OwnerName)
    {
      _parentBlock = parentBlock;
    }

    protected internal DataBlock ParentBlock
    {
      get { return _parentBlock; }
    }

    protected override Local CreateItem(IObjectDefinition definition, CheckMode mode)
    {
      return DataFactory.CreateLocal(definition as ILocalDefinition);
    }

    public void WriteXml(XmlWriter writer)
    {
      // No element is written for an empty collection, so ReadXml later finds no Locals element
      // and reads nothing.
      if (Count > 0)
      {
        // start Document element
        writer.WriteStartElement(xmlElementName);

        // fill element contents of 'Locals' element
        {
          using (var enumerator = GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              enumerator.Current.WriteXml(writer);
            }
          }
        }

        writer.WriteEndElement();
      }
    }

    public static bool LocalsAhead(XmlReader reader)
    {
      return reader.IsStartElement(xmlElementName);
    }

    public static bool Skip(XmlReader reader)
    {
      return XmlUtil.SkipElement(reader, xmlElementName);
    }

    public void ReadXml(XmlReader reader)
    {
      if (reader.IsStartElement(xmlElementName))
      {
        // Taken before ReadStartElement because an empty element has no end tag, so ReadEndElement
        // must then be skipped.
        var isEmptyElement = reader.IsEmptyElement;
        reader.ReadStartElement();
        if (!isEmptyElement)
        {
          while (Local.IsLocalAhead(reader, out var identifier))
          {
            (ParentBlock.GetLocalObject(ObjectStructure.Local, identifier) as Local).ReadXml(reader);
          }
          reader.ReadEndElement();
        }
      }
    }
  }
}
