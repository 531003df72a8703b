/*
 * Base for media items (image, audio, video and document) that carry a MIME type, file name, URL
 * and an optional byte payload. It supports two serialization routes. One uses ISerializable
 * through GetObjectData and the matching constructor, which must use the same four key names. The
 * other uses XmlSerializer through ReadFromStream and WriteToStream. The MediumType enum is mapped
 * to the concrete subclass in two places: Create builds an instance and ToType gives the Type.
 * Clone relies on Create, so a new subclass needs a case in both switches.
 */
using PritaNor.Blaise.Layout.Shared;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    [Serializable]
    public abstract class Medium : ISerializable
    {
        /// <summary>
        /// Strings start empty rather than null, and Data stays null until set.
        /// </summary>
        public Medium()
        {
            MimeType = "";
            FileName = "";
            Url = "";
            Data = null;
        }

        /// <summary>
        /// Reads back the four keys written by GetObjectData. Renaming a key in one method without
        /// the other breaks round-tripping.
        /// </summary>
        public Medium(SerializationInfo info, StreamingContext ctxt)
        {
            MimeType = (string)info.GetValue("MimeType", typeof(string));
            FileName = (string)info.GetValue("FileName", typeof(string));
            Url = (string)info.GetValue("Url", typeof(string));
            Data = (byte[])info.GetValue("Data", typeof(byte[]));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("MimeType", MimeType);
            info.AddValue("FileName", FileName);
            info.AddValue("Url", Url);
            info.AddValue("Data", Data);
        }

        public abstract MediumType MediumType { get; }

        [XmlAttribute]
        public string MimeType { get; set; }

        [XmlAttribute]
        public string FileName { get; set; }

        [XmlAttribute]
        public string Url { get; set; }

        [XmlElement]
        public byte[] Data { get; set; }


        /// <summary>
        /// Returns null for an enum value that has no case here.
        /// </summary>
        public static Medium Create(MediumType mediumType)
        {
            switch (mediumType)
            {
                case MediumType.Image: return new ImageMedium();
                case MediumType.Audio: return new AudioMedium();
                case MediumType.Video: return new VideoMedium();
                case MediumType.Document: return new DocumentMedium();
                default: return null;
            }
        }

        /// <summary>
        /// Unlike Create, this throws ArgumentException on an unmapped value, so ReadFromStream
        /// fails before any reading starts.
        /// </summary>
        public static Type ToType(MediumType mediumType)
        {
            switch (mediumType)
            {
                case MediumType.Image: return typeof(ImageMedium);
                case MediumType.Audio: return typeof(AudioMedium);
                case MediumType.Video: return typeof(VideoMedium);
                case MediumType.Document: return typeof(DocumentMedium);
                default: throw new ArgumentException("ToType: Unexpected mediumType");
            }
        }

        /// <summary>
        /// The serializer is built for the concrete subclass, so the XML root must match that type.
        /// The reader is disposed, but with default XmlReaderSettings the stream itself stays open.
        /// </summary>
        public static Medium ReadFromStream(MediumType mediumType, Stream stream)
        {
            Medium result = null;
            XmlSerializer serializer = new XmlSerializer(ToType(mediumType));
            using (XmlReader reader = XmlReader.Create(stream))
            {
                result = (Medium)serializer.Deserialize(reader);
            }
            return result;
        }

        /// <summary>
        /// The runtime type is used, so the subclass's own members are written too. No XML
        /// declaration and no indentation are emitted. Disposing the writer flushes it, and with
        /// default settings it does not close the stream.
        /// </summary>
        public void WriteToStream(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings() { Indent = false, OmitXmlDeclaration = true }))
            {
                serializer.Serialize(writer, this);
            }
        }

        /// <summary>
        /// Strings are shared, because they are immutable, while the byte array is copied, so the
        /// clone's payload can be changed independently.
        /// </summary>
        public virtual Medium Clone()
        {
            Medium result = Create(MediumType);
            result.MimeType = MimeType;
            result.FileName = FileName;
            result.Url = Url;
            if (Data != null)
                result.Data = (byte[])Data.Clone();
            else
                result.Data = null;
            return result;
        }

        /// <summary>
        /// Requires the same medium type and identical strings. Data is then compared byte by byte.
        /// Two null payloads are equal, while one null against a non-null payload is not.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Medium))
                return false;

            Medium medium = obj as Medium;
            bool result = (medium.MediumType == MediumType)
                && (medium.MimeType == MimeType)
                && (medium.FileName == FileName)
                && (medium.Url == Url);
            if (result)
            {
                if ((medium.Data != null) && (Data != null))
                {
                    byte[] thisData = medium.Data;
                    byte[] otherData = Data;
                    result = thisData.Length == otherData.Length;
                    if (result)
                    {
                        for (int index = 0 ; index < thisData.Length ; index++)
                        {
                            if (thisData[index] != otherData[index])
                                return false;
                        }
                    }
                }
                else
                    return ((medium.Data == null) && (Data == null));
            }
            return result;
        }
    }
}
