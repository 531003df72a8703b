using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Base class for information items of the specified datamodel.
    /// </summary>
    public abstract class BaseInfo : IDataObject, IName
    {
        /// <summary>
        /// Name is serialized as an XML attribute, not as an element.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
        
        public abstract DataKind Kind { get;}
    }
}
