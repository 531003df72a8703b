namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Reads and writes the version 5 CATI specification file, the XML form of CatiSpecification.
    /// </summary>
    public static class SpecificationXmlSerializer
    {
        /// <summary>
        /// Reads the specification; other readers may have the file open too unless exclusive is set.
        /// </summary>
        public static CatiSpecification DeserializeXmlFile(string fileName, bool exclusive)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, exclusive ? FileShare.None : FileShare.Read))
            {
                return (CatiSpecification)new XmlSerializer(typeof(CatiSpecification)).Deserialize(stream);
            }
        }

        public static void SerializeXmlFile(string fileName, CatiSpecification specification)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new XmlSerializer(typeof(CatiSpecification)).Serialize(stream, specification);
            }
        }

        /// <summary>
        /// XML text of a value, as the specification comparer shows old and new values; null stays null.
        /// </summary>
        public static string SerializeXml(object value)
        {
            if (value == null)
            {
                return null;
            }
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
