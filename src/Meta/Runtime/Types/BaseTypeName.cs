using System;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Base class for building the name of another type. 
    /// Names can be build complexly by imbedding other names.
    /// </summary>
    public abstract class BaseTypeName : SerializableObject, IBaseTypeName
    {

        /// <summary>
        /// Element and attribute names must stay in step with ReadTypeName, which reads them back.
        /// </summary>
        private const string xmlTypeName = "TypeName";
        private const string xmlTypeNameStructure = "TypeNameStructure";

        public abstract TypeNameStructure TypeNameStructure
        {
            get;
        }

        /// <summary>
        /// Indicates the type this name refers to.
        /// </summary>
        public abstract TypeStructure TypeStructure { get; }

        protected override string XmlStartElementName
        {
            get { return xmlTypeName; }
        }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        protected BaseTypeName()
            : base()
        {
        }

        /// <summary>
        /// Writes the node.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
        {
            // The structure is written by name so ReadTypeName can pick the matching subclass
            // before reading the content.
            writer.WriteAttributeString(xmlTypeNameStructure, Enum.GetName(typeof(TypeNameStructure), TypeNameStructure));
        }

        /// <summary>
        /// Creates a TypeName of the given structure.
        /// </summary>
        /// <param name="structure">
        /// The structure of the TypeName 
        /// to create (<see cref="TypeNameStructure.Library" />, 
        /// <see cref="TypeNameStructure.Datamodel" />, <see cref="TypeNameStructure.System" />,
        /// <see cref="TypeNameStructure.External" /> or <see cref="TypeNameStructure.Extended" />).
        /// </param>
        /// <returns>
        /// A new <see cref="LibraryTypeName" />, 
        /// <see cref="DatamodelTypeName" />, <see cref="SystemTypeName" />,
        /// <see cref="ExternalTypeName" /> or <see cref="ExtendedTypeName" />
        /// respectively.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Thrown when 
        /// <paramref name="structure" /> is not equal 
        /// to <see cref="TypeNameStructure.Library" />, 
        /// <see cref="TypeNameStructure.Datamodel" />, 
        /// <see cref="TypeNameStructure.System" />, 
        /// <see cref="TypeNameStructure.External" /> or 
        /// <see cref="TypeNameStructure.Extended" />.
        /// </exception>
        internal static BaseTypeName Create(TypeNameStructure structure)
        {
            switch (structure)
            {
                case TypeNameStructure.Library: return new LibraryTypeName();
                case TypeNameStructure.Datamodel: return new DatamodelTypeName();
                case TypeNameStructure.System: return new SystemTypeName();
                case TypeNameStructure.External: return new ExternalTypeName();
                case TypeNameStructure.Extended: return new ExtendedTypeName();
                default:
                    throw new ArgumentException("Unexpected TypeNameStructure");
            }
        }

        /// <summary>
        /// Requires the current element in the reader to be 'TypeName'.
        /// </summary>
        public static BaseTypeName ReadTypeName(System.Xml.XmlReader reader)
        {
            // Returns null when the reader is not on a TypeName element; the attribute must name a
            // known structure or Create throws.
            if (reader.IsStartElement(xmlTypeName))
            {
                BaseTypeName x = Create((TypeNameStructure)Enum.Parse(typeof(TypeNameStructure), reader.GetAttribute(xmlTypeNameStructure)));
                x.ReadXmlContent(reader);
                return x;
            }
            return null;
        }

        /// <summary>
        /// Updates the checksum.
        /// </summary>
        /// <param name="checksum">The checksum.</param>
        /// <param name="kind">The kind.</param>
        internal virtual void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            // Derived names extend this by hashing their own parts after the structure.
            checksum.Next((uint)TypeNameStructure);
        }

        /// <summary>Indicates whether this name refers to a type local to the given meta entity.</summary>
        internal virtual bool IsLocalTypeName(IBasePreparedMetaEntity metaEntity)
        {
            // A library name is local only inside a library entity; external names are never
            // local; all other structures are local.
            return TypeNameStructure switch
            {
                TypeNameStructure.Library => metaEntity.EntityStructure == EntityStructure.Library,
                TypeNameStructure.External => false,
                _ => true
            };
        }
    }
}
