using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace PritaNor.Blaise.Shared.Sort
{
    /// <summary>
    /// The mechanism to use when serializing data.
    /// </summary>
    public enum SerializationType 
    {
        Binary,
        Xml
    }

    /// <summary>
    /// An internal interface to expose a common interface to serialization.
    /// The serializer (below) will implement ISerializer
    /// to provide either Binary or XML serialization.
    /// </summary>
    internal interface ISerializer
    {
        void Serialize(Stream stream, object o);
        object Deserialize(Stream stream);
    }

    /// <summary>
    /// Provides binary/xml serialization.
    /// </summary>
    internal class Serializer : ISerializer
    {
        /// <summary>
        /// Exactly one of _formatter and _xmlSerializable is set, as chosen by _serType.
        /// </summary>
        private SerializationType _serType;
        private IFormatter _formatter;
        private XmlSerializer _xmlSerializable;


        /// <summary>
        /// Every value other than Binary falls to the XML branch. The type is needed only by
        /// XmlSerializer, which is bound to a single type.
        /// </summary>
        internal Serializer(SerializationType serType, Type type)
        {
            _serType = serType;
            switch(serType)
            {
                case SerializationType.Binary:
                    _formatter = new BinaryFormatter();
                    break;
                default:
                    _xmlSerializable = new XmlSerializer(type);
                    break;
            }
        }

        /// <summary>
        /// Callers hand in a stream holding exactly one record's bytes, because ExternalSort splits
        /// records using the separate length file.
        /// </summary>
        public object Deserialize(System.IO.Stream stream)
        {
            switch (_serType)
            { 
                case SerializationType.Binary:
                    return _formatter.Deserialize(stream);
                default: 
                    return _xmlSerializable.Deserialize(stream);
            }
        }

        /// <summary>
        /// Each call appends one complete record to the stream. The caller measures the stream's
        /// growth to find that record's length.
        /// </summary>
        public void Serialize(System.IO.Stream stream, object o)
        {
            switch (_serType)
            {
                case SerializationType.Binary:
                    _formatter.Serialize(stream, o);
                    break;
                default:
                    _xmlSerializable.Serialize(stream, o);
                    break;
            }
        }
    }
}
