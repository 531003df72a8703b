using System.IO;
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
    }
}
