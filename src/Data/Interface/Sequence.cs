/*
 * Reuses the name, ownership and change notification that Index provides, but keeps only a name
 * and a sequence type. Both XML overrides read and write a Sequence element with no column
 * children, so ColumnList stays empty for a sequence read from XML. Because the element name
 * differs from Index's, the base ReadXml could not read this form.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// A database sequence that hands out FormID or DMKey numbers; kept with the indexes of a
    /// schema and stored as a "Sequence" XML element.
    /// </summary>
    [Serializable]
    public class Sequence : Index
    {
        public enum SequenceTypeEnum
        {
            Unknown = 0,
            FormID = 1,
            DMKey = 2
        }

        #region Private fields

        /// <summary>
        /// Stays Unknown until it is set or read from XML.
        /// </summary>
        private SequenceTypeEnum _sequenceType = SequenceTypeEnum.Unknown;

        #endregion Private fields

        #region Constructors

        public Sequence()
        {
        }

        internal Sequence(DataInterface dataInterface, object parent)
            : base(dataInterface, parent)
        {
        }

        #endregion Constructors

        #region Properties

        public SequenceTypeEnum SequenceType
        {
            get { return _sequenceType; }
            set
            {
                _sequenceType = value;
                OnPropertyChanged("SequenceType");
            }
        }

        /// <summary>
        /// The schema this sequence belongs to.
        /// </summary>
        public Schema Schema
        {
            // Null when no Schema is among the parents.
            get { return GetOwner<Schema>(); }
        }

        #endregion Properties

        #region IXmlSerializable Members

        public override void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmptyElement = reader.IsEmptyElement;
            _name = reader.GetAttribute("Name") ?? String.Empty;
            // Parses case-insensitively; a missing SequenceType attribute or an unknown name
            // throws.
            _sequenceType = (SequenceTypeEnum)Enum.Parse(typeof(SequenceTypeEnum), reader.GetAttribute("SequenceType"), true);
            reader.ReadStartElement("Sequence");
            if (!isEmptyElement)
            {
                // No children are expected: an element between the start tag and end tag makes
                // ReadEndElement throw.
                reader.ReadEndElement();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Sequence");
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("SequenceType", _sequenceType.ToString());
            writer.WriteEndElement();
        }

        #endregion
    }
}
