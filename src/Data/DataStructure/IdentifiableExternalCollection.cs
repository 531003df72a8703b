/*
 * Holds the externals of a data block by name and reads and writes them as one ExternalCollection
 * XML element. Reading matches each external element to an item already in the collection and
 * throws ArgumentException for an unknown identifier, so the items must exist before reading.
 * Writing always emits the element, even when the collection is empty.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class IdentifiableExternalCollection: 
    NamedDataObjectCollection<External>
  {
    const string xmlElementName = "ExternalCollection";
    private DataBlock _block;

    /// <summary>
    /// Uses the parameterless base constructor, so unlike the other block collections no owner name
    /// is passed on.
    /// </summary>
    internal IdentifiableExternalCollection(DataBlock block)
    {
      _block = block;
    }

    internal DataBlock Block 
    {
      get { return _block; }
    }

    protected override External CreateItem(IObjectDefinition definition, CheckMode mode)
    {
      return new External(definition as IExternalDefinition, Block);
    }

    public static bool ExternalsAhead(XmlReader reader)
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
        var isEmptyElement = reader.IsEmptyElement;
        reader.ReadStartElement();
        if (!isEmptyElement)
        {
          while (External.ExternalAhead(reader, out string identifier))
          {
            // A negative index counts as not found and ends the read with an exception.
            int index = IndexOf(identifier);
            if (index >= 0)
            {
              this[index].ReadXml(reader);
            }
            else
            {
              throw new ArgumentException("External " + identifier + " not found");
            }
          }
          reader.ReadEndElement();
        }
      }
    }

    public void WriteXml(XmlWriter writer)
    {
      // start Document element
      writer.WriteStartElement(xmlElementName);

      // fill element contents of 'ExternalCollection' element
      foreach (var item in this)
      {
        item.WriteXml(writer);
      }

      writer.WriteEndElement();

    }
  }
}
