namespace PritaNor.Blaise.Meta.Runtime
{
    using System.Xml.Serialization;

    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// Contains the interface for a parsed Blaise Library
    /// </summary>
    public interface IPreparedLibrary : IPreparedMetaEntity, IXmlSerializable
    { 
        /// <summary>
        /// The type checksum (used for indexing)
        /// </summary>
        string TypeChecksum { get; }

        /// <summary>
        /// The data checksum (used for persisting)
        /// </summary>
        string DataChecksum { get;}
    }
}
