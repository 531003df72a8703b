namespace PritaNor.Blaise.Meta.Runtime
{
    using System.IO;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using System.Xml.Serialization;

    /// <summary>
    /// Prepared meta entity (datamodel or library)
    /// </summary>
    public interface IBasePreparedMetaEntity: IXmlSerializable
    {
        /// <summary>
        /// The Blaise name of the Meta entity (filename without extension, capitalized)
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The local types within this meta entity
        /// </summary>
        ILocalTypeCollection LocalTypes { get; }

        /// <summary>
        /// Indicates this is a library or datamodel
        /// </summary>
        EntityStructure EntityStructure { get; }

        /// <summary>
        /// Returns the type identified by the specified name on this entity, or Null.
        /// </summary>
        /// <param name="typeName">Not null.</param>
        /// <returns>The type identified by the specified name on this meta entity, or Null.</returns>
        IBaseType GetType(IBaseTypeName typeName);

        /// <summary>
        /// Converts the meta entity to a string.
        /// </summary>
        string WriteToString();

        /// <summary>
        /// Writes a compressed form of the entity to the stream that is passed in.
        /// </summary>
        void WriteCompressedToStream(Stream targetStream);
    }
}
