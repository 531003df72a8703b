using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Data.Common {
	public static class Serialization {

		public enum SerializationFormatEnum {
			Binary = 0,
			Soap = 1,
			Xml = 2,
			XmlSoap = 3,
			XML = Xml,               // the names Data.GeneralDataInterface and Data.Factory use
			XmlSerialization = Xml
		}

		public abstract class SerializableObject {
			protected string _version;

			protected SerializableObject() { }
		}

		public abstract class NestedSerializableObject : SerializableObject	{
			public abstract void ReadXml(XmlReader reader, string version);

			protected NestedSerializableObject() { }
		}
		/// <summary>
		/// Serialize an object into an XML document
		/// </summary>
		/// <param name="graph">The object to be serialized in the XML document</param>
		/// <param name="stream"> The stream on which to serialize the object</param>
		/// <param name="serializationFormat"></param>
		public static void Serialize(object graph, Stream stream, SerializationFormatEnum serializationFormat)  {

			switch (serializationFormat)  {

				case SerializationFormatEnum.Binary:
						BinaryFormatter binaryFormatter = new BinaryFormatter();
						binaryFormatter.Serialize(stream, graph);
					break;

				case SerializationFormatEnum.Xml:				
						XmlSerializer xmlSerializer = new XmlSerializer(graph.GetType());
						xmlSerializer.Serialize(stream, graph);
					break;
			}
		}

		/// <summary>
		/// Reconstitute an object from an XML document
		/// </summary>
		/// <param name="type">The Type of the object to be reconstituted from the XML document</param>
		/// <param name="stream">The stream with which to reconstitute the object</param>
		/// <param name="serializationFormat"></param>
		/// <returns>The reconstituted object</returns>
		public static object Deserialize(System.Type type, Stream stream, SerializationFormatEnum serializationFormat)  {
			object graph = null;

			switch (serializationFormat)  {
				case SerializationFormatEnum.Binary:
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					stream.Seek(0, SeekOrigin.Begin);
					graph = binaryFormatter.Deserialize(stream);
					break;

				case SerializationFormatEnum.Xml:
					XmlSerializer xmlSerializer = new XmlSerializer(type);
					graph = xmlSerializer.Deserialize(stream);
					break;
			}

			return graph;
		}

		/// <summary>
		/// Copy the the values of all public properties from one object to another object
		/// </summary>
		/// <param name="source">The object whose properties are to be copied</param>
		/// <param name="target">The object whose properties are to be changed</param>
		public static void CopyProperties(object source, object target) {

			PropertyDescriptorCollection sourceDescriptors = TypeDescriptor.GetProperties(source);
			PropertyDescriptorCollection targetDescriptors = TypeDescriptor.GetProperties(target);
			PropertyDescriptor targetDescriptor;

			foreach (PropertyDescriptor sourceDescriptor in sourceDescriptors)
			{

				targetDescriptor = null;
				targetDescriptor = targetDescriptors.Find(sourceDescriptor.Name, true);

				if (targetDescriptor != null)
				{
					try
					{
						targetDescriptor.SetValue(target, sourceDescriptor.GetValue(source));
					}
					catch
					{
						continue;
					}
				}
			}
		}

		/// <summary>
		/// Set the value of a public property given a string representation of the value
		/// </summary>
		/// <param name="obj">The object who's public property is to be changed</param>
		/// <param name="propertyName">The name of the property to change</param>
		/// <param name="value">A string representation of the value used to create the object that is assigned to the property</param>
		/// <returns>Whether or not the property was successfully changed</returns>
		/// <remarks>Uses the <see cref="System.ComponentModel.TypeConverter"/> that corresponds to the type of the property</remarks>
		public static bool SetProperty(object obj, string propertyName, string value)
		{
			bool done = false;
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(obj).Find(propertyName, true);
			if (descriptor != null) {
				try {
					object propertyValue = descriptor.Converter.ConvertFromString(value);
					descriptor.SetValue(obj, propertyValue);
					done = true;
				} catch {}
			}
			return done;
		}
	}
}
