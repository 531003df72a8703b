using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// Sends a data contract the way WCF does: written by a DataContractSerializer for the
    /// declared type, read back by another one, so known types and namespaces must agree.
    /// </summary>
    static class ContractWire
    {
        public static T RoundTrip<T>(T message, out XElement xml)
        {
            var stream = new MemoryStream();
            new DataContractSerializer(typeof(T)).WriteObject(stream, message);
            stream.Position = 0;
            xml = XElement.Load(stream);
            stream.Position = 0;
            return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
        }

        // The namespaces of the types named by the xsi:type attributes in the written XML, in order.
        public static string[] TypeNamespaces(XElement xml)
        {
            XName type = XName.Get("type", "http://www.w3.org/2001/XMLSchema-instance");
            return xml.Descendants().Where(e => e.Attribute(type) != null).Select(e => e.Attribute(type).Value.Contains(":") ? e.GetNamespaceOfPrefix(e.Attribute(type).Value.Split(':')[0]) : e.GetDefaultNamespace()).Select(n => n.NamespaceName).ToArray();
        }
    }
}
