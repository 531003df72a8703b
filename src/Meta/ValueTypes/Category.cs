/*
 * One enumeration category: a numeric code and its name, written as XML attributes.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class Category : ICategory
  {
    [DataMember][XmlAttribute] public int Code { get; set; }
    [DataMember][XmlAttribute] public string Name { get; set; }
  }
  
}
