using System.Runtime.Serialization;
using System.Xml;

namespace PritaNor.Blaise.Shared.ServiceModelEx
{
    /// <summary>
    /// Typed wrapper around DataContractSerializer, so that callers get T back without a cast.
    /// </summary>
    public class DataContractSerializer<T>
    {
        private readonly DataContractSerializer _serializer = new DataContractSerializer(typeof(T));

        public T ReadObject(XmlReader reader)
        {
            return (T)_serializer.ReadObject(reader);
        }
    }
}
