/*
 * Turns objects of one fixed type into a single XML element holding base64 of a compact binary
 * encoding, and back. The constructor builds a metadata tree from the type by reflection once.
 * WriteObjectContent walks that tree to produce bytes with a BinaryWriter, and ReadObject decodes
 * the base64 and walks the same tree with a BinaryReader. Nothing in the bytes names a property,
 * so reading works only if it visits the same nodes in the same order as writing did. Null strings
 * and objects are marked by a leading bool, and null collections by a count of -1.
 */
#region Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

#endregion Directives

namespace PritaNor.Blaise.Runtime.DataEntry2.IServiceContract
{
    /// <summary>
    /// The serializer of BinarySerializerOperationBehavior: writes an object as one element whose
    /// content is the base64 of its values in binary form, walking the type tree that
    /// ObjectMetaData describes (public read/write properties, collections, the primitive types
    /// of DataType). Types outside DataType are left out.
    /// </summary>
    public class BinarySerializer : XmlObjectSerializer
    {
        private const string ElementName = "Binary";

        private readonly Type _type;
        /// <summary>
        /// Root of the metadata tree. Write and Read both rely on the order of its property lists,
        /// so the reader must be built from the same type as the writer.
        /// </summary>
        private readonly ObjectMetaData _metaData;

        public BinarySerializer(Type type)
        {
            _type = type;
            // A new dictionary for each serializer, so class entries are shared only within this
            // one tree.
            _metaData = CreateMetaData(type, null, new Dictionary<Type, ObjectMetaData>());
        }

        public override bool IsStartObject(XmlDictionaryReader reader)
        {
            // Only an element named Binary with no namespace counts as the start of an object.
            return reader.IsStartElement(ElementName, string.Empty);
        }

        public override void WriteStartObject(XmlDictionaryWriter writer, object graph)
        {
            writer.WriteStartElement(ElementName, string.Empty);
        }

        public override void WriteObjectContent(XmlDictionaryWriter writer, object graph)
        {
            // The whole graph is encoded into memory first, then written as one base64 run.
            var stream = new MemoryStream();
            Write(new BinaryWriter(stream), _metaData, graph);
            byte[] bytes = stream.ToArray();
            writer.WriteBase64(bytes, 0, bytes.Length);
        }

        public override void WriteEndObject(XmlDictionaryWriter writer)
        {
            writer.WriteEndElement();
        }

        public override object ReadObject(XmlDictionaryReader reader, bool verifyObjectName)
        {
            // When verifyObjectName is false, the current element is read whatever its name.
            if (verifyObjectName && !IsStartObject(reader))
            {
                throw new SerializationException("Expected element " + ElementName + " for " + _type.FullName);
            }
            // ReadElementContentAsString also consumes the end tag, so the element closed by
            // WriteEndObject is fully read here.
            byte[] bytes = Convert.FromBase64String(reader.ReadElementContentAsString());
            return Read(new BinaryReader(new MemoryStream(bytes)), _metaData);
        }

        private static ObjectMetaData CreateMetaData(Type type, PropertyInfo property, Dictionary<Type, ObjectMetaData> known)
        {
            var metaData = new ObjectMetaData { Type = type, PropInfo = property, DataType = GetDataType(type) };
            if (metaData.DataType == DataType.Collection)
            {
                // For a generic collection the first generic argument is taken as the item type;
                // for example, List<int> gives int.
                metaData.CollectionItemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments().First();
                metaData.ChildObjMetaData = CreateMetaData(metaData.CollectionItemType, null, known);
            }
            else if (metaData.DataType == DataType.Object)
            {
                ObjectMetaData typeMetaData;
                // Every occurrence of a class gets its own node, which keeps its own PropInfo, but
                // all of them share one property list from this dictionary.
                if (!known.TryGetValue(type, out typeMetaData))
                {
                    // Registered before its properties, so a type that contains itself ends.
                    known[type] = typeMetaData = new ObjectMetaData { Type = type, DataType = DataType.Object, PropertiesMetaData = new List<ObjectMetaData>() };
                    // Only public instance properties with both a getter and a setter and no index
                    // parameters are kept.
                    typeMetaData.PropertiesMetaData.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                        .Select(p => CreateMetaData(p.PropertyType, p, known)));
                }
                // A nested self-reference receives this same list before it is filled, and the
                // list is complete once the outer AddRange returns.
                metaData.PropertiesMetaData = typeMetaData.PropertiesMetaData;
            }
            return metaData;
        }

        private static DataType GetDataType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String: return DataType.String;
                case TypeCode.DateTime: return DataType.DateTime;
                case TypeCode.Char: return DataType.Char;
                case TypeCode.Int16: return DataType.Int16;
                // Enums backed by int report TypeCode.Int32, so this check maps them to Undefined
                // instead of Int32.
                case TypeCode.Int32: return type.IsEnum ? DataType.Undefined : DataType.Int32;
                case TypeCode.Int64: return DataType.Int64;
                case TypeCode.Single: return DataType.Single;
                case TypeCode.Double: return DataType.Double;
                case TypeCode.Decimal: return DataType.Decimal;
                case TypeCode.Boolean: return DataType.Bool;
            }
            if (type.IsArray || (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type)))
            {
                return DataType.Collection;
            }
            // Read creates such objects with Activator.CreateInstance, so only classes with a
            // public parameterless constructor become Object. Other structs fall to Undefined.
            return type.IsClass && type.GetConstructor(Type.EmptyTypes) != null ? DataType.Object : DataType.Undefined;
        }

        private static void Write(BinaryWriter writer, ObjectMetaData metaData, object value)
        {
            // Undefined nodes write nothing at all.
            switch (metaData.DataType)
            {
                case DataType.String:
                    // The bool flag lets null come back as null; BinaryWriter then writes a length
                    // prefix before the characters.
                    writer.Write(value != null);
                    if (value != null) writer.Write((string)value);
                    break;
                // ToBinary keeps the DateTime's Kind, and FromBinary in Read restores it.
                case DataType.DateTime: writer.Write(((DateTime)value).ToBinary()); break;
                case DataType.Char: writer.Write((char)value); break;
                case DataType.Int16: writer.Write((short)value); break;
                case DataType.Int32: writer.Write((int)value); break;
                case DataType.Int64: writer.Write((long)value); break;
                case DataType.Single: writer.Write((float)value); break;
                case DataType.Double: writer.Write((double)value); break;
                case DataType.Decimal: writer.Write((decimal)value); break;
                case DataType.Bool: writer.Write((bool)value); break;
                case DataType.Collection:
                    var items = value == null ? null : ((IEnumerable)value).Cast<object>().ToList();
                    // An empty list writes 0 and no items; null writes -1.
                    writer.Write(items == null ? -1 : items.Count);
                    if (items != null) items.ForEach(item => Write(writer, metaData.ChildObjMetaData, item));
                    break;
                case DataType.Object:
                    writer.Write(value != null);
                    // Each property is written in metadata order, recursing into its own node.
                    if (value != null) metaData.PropertiesMetaData.ForEach(property => Write(writer, property, property.PropInfo.GetValue(value, null)));
                    break;
            }
        }

        private static object Read(BinaryReader reader, ObjectMetaData metaData)
        {
            switch (metaData.DataType)
            {
                case DataType.String: return reader.ReadBoolean() ? reader.ReadString() : null;
                case DataType.DateTime: return DateTime.FromBinary(reader.ReadInt64());
                case DataType.Char: return reader.ReadChar();
                case DataType.Int16: return reader.ReadInt16();
                case DataType.Int32: return reader.ReadInt32();
                case DataType.Int64: return reader.ReadInt64();
                case DataType.Single: return reader.ReadSingle();
                case DataType.Double: return reader.ReadDouble();
                case DataType.Decimal: return reader.ReadDecimal();
                case DataType.Bool: return reader.ReadBoolean();
                case DataType.Collection:
                    int count = reader.ReadInt32();
                    // A negative count is the null marker written by Write.
                    if (count < 0) return null;
                    Array items = Array.CreateInstance(metaData.CollectionItemType, count);
                    for (int i = 0; i < count; i++) items.SetValue(Read(reader, metaData.ChildObjMetaData), i);
                    // Items are first read into an array of the item type. If the declared type
                    // accepts that array, for example int[] or IEnumerable<int>, the array itself
                    // is returned.
                    if (metaData.Type.IsAssignableFrom(items.GetType())) return items;
                    // Otherwise the declared type, such as List<int>, is created and filled
                    // through IList.Add.
                    var collection = (IList)Activator.CreateInstance(metaData.Type);
                    foreach (object item in items) collection.Add(item);
                    return collection;
                case DataType.Object:
                    if (!reader.ReadBoolean()) return null;
                    object value = Activator.CreateInstance(metaData.Type);
                    // Properties must be read in exactly the order Write wrote them, or every
                    // later value is misread.
                    metaData.PropertiesMetaData.ForEach(property => property.PropInfo.SetValue(value, Read(reader, property), null));
                    return value;
            }
            // Undefined members put no bytes in the stream, so they read back as a default: a
            // zero-filled value (for example enum value 0) or null.
            return metaData.Type.IsValueType ? Activator.CreateInstance(metaData.Type) : null;
        }
    }
}
