/*
 * Holds parameters by name, creates each one through the data factory, and serialises them as a
 * ParameterCollection XML element. Reading only fills parameters that are already in the
 * collection, matched by identifier, and throws ArgumentException for any other. Writing always
 * emits the element, even when there are no parameters.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class IdentifiableParameterCollection : NamedDataObjectCollection<Parameter>, IXmlSerializable
  {
    const string xmlElementName = "ParameterCollection";
    protected override Parameter CreateItem(IObjectDefinition definition, CheckMode mode)
    {
      return DataFactory.CreateParameter(definition as IParameterDefinition);
    }

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      return null;
    }

    #endregion

    public static bool ParametersAhead(XmlReader reader)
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
          while (Parameter.ParameterAhead(reader, out var identifier))
          {
            // A negative index counts as not found and ends the read with an exception.
            int index = IndexOf(identifier);
            if (index >= 0)
            {
              this[index].ReadXml(reader);
            }
            else
            {
              throw new ArgumentException("Parameter " + identifier + " not found");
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

      // fill element contents of 'ParameterCollection' element
      {
        // The using block disposes the enumerator once every parameter has been written.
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
}
