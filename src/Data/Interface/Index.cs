/*
 * Models an index as references to the Column objects of its owning table, not copies of them, so
 * the index and the table share the same column instances. WriteXml stores only the index name,
 * its type and each column's name. ReadXml looks each name up in the table it reaches through its
 * parent chain, so the table's columns must already be loaded when an index is read. Names the
 * table lacks, or all names when no table owner exists, are dropped without error.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// An index (primary key, unique or non-unique) on columns of a table. Its XML element lists
    /// the columns by name; they are found again among the table's columns when read back.
    /// </summary>
    [Serializable]
    public class Index : NamedLinkObject, IXmlSerializable
    {
        public enum IndexTypeEnum
        {
            NonUnique = 0,
            Unique = 1,
            Primary = 2
        }

        #region Private fields

        /// <summary>
        /// An index built in code without setting IndexType is non-unique.
        /// </summary>
        private IndexTypeEnum _indexType = IndexTypeEnum.NonUnique;
        private List<Column> _columnList = new List<Column>();

        #endregion Private fields

        #region Constructors

        public Index()
        {
        }

        internal Index(DataInterface dataInterface, object parent)
            : base(dataInterface, parent)
        {
        }

        #endregion Constructors

        #region Properties

        public IndexTypeEnum IndexType
        {
            get { return _indexType; }
            set
            {
                _indexType = value;
                OnPropertyChanged("IndexType");
            }
        }

        /// <summary>
        /// The columns of the index, in key order. The columns stay owned by their table.
        /// </summary>
        public List<Column> ColumnList
        {
            get { return _columnList; }
        }

        /// <summary>
        /// The table this index belongs to.
        /// </summary>
        public Table Table
        {
            // Null when no Table is among the parents, for example for an index made with the
            // public constructor.
            get { return GetOwner<Table>(); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Compares case-insensitively and takes the first hit in key order, so "formid" matches a
        /// column whose FieldName is "FORMID"; returns null when nothing matches.
        /// </summary>
        public Column GetFirstColumnByFieldName(string fieldName)
        {
            foreach (Column column in _columnList)
            {
                if (string.Compare(column.FieldName, fieldName, true) == 0)
                {
                    return column;
                }
            }
            return null;
        }

        public Column GetFirstColumnByType(ColumnTypeEnum columnType)
        {
            foreach (Column column in _columnList)
            {
                if (column.ColumnType == columnType)
                {
                    return column;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion Methods

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // This must be read before ReadStartElement, which moves past the start tag; an empty
            // element has no end tag to read.
            bool isEmptyElement = reader.IsEmptyElement;
            _name = reader.GetAttribute("Name") ?? String.Empty;
            // Parses case-insensitively; a missing IndexType attribute or an unknown name throws.
            _indexType = (IndexTypeEnum)Enum.Parse(typeof(IndexTypeEnum), reader.GetAttribute("IndexType"), true);
            reader.ReadStartElement("Index");
            if (!isEmptyElement)
            {
                // Resolved once; when it is null the loop still walks the children but adds
                // nothing.
                Table table = this.Table;
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    string columnName = reader.GetAttribute("Name");
                    if (table != null && table.Columns.Contains(columnName))
                    {
                        _columnList.Add(table.Columns[columnName]);
                    }
                    // Skip passes the whole Column element, and MoveToContent steps over
                    // whitespace, so the loop next sees an element or the closing Index tag.
                    reader.Skip();
                    reader.MoveToContent();
                }
                reader.ReadEndElement();
            }
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Index");
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("IndexType", _indexType.ToString());
            foreach (Column column in _columnList)
            {
                writer.WriteStartElement("Column");
                // This is the name ReadXml later looks up in the table's Columns.
                writer.WriteAttributeString("Name", column.Name);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
