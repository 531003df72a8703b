using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// A column of a table in a data interface, stored as a "Column" XML element with its settings
    /// as attributes.
    /// </summary>
    [Serializable]
    public class Column : NamedLinkObject, IXmlSerializable
    {
        #region Private fields

        private ColumnTypeEnum _columnType = ColumnTypeEnum.Unknown;
        private string _fieldName;
        private bool _isPrimaryKeyColumn;
        private bool _isIdentifierColumn;
        private string _firstFieldInstanceName;

        #endregion Private fields

        #region Constructors

        public Column()
        {
        }

        public Column(string name, ColumnTypeEnum columnType)
        {
            _name = name;
            _columnType = columnType;
        }

        /// <summary>
        /// A column that stores the field with the given name.
        /// </summary>
        public Column(string name, string fieldName)
        {
            _name = name;
            _fieldName = fieldName;
            _columnType = ColumnTypeEnum.BlaiseFieldColumn;
        }

        #endregion Constructors

        #region Properties

        public ColumnTypeEnum ColumnType
        {
            get { return _columnType; }
            set
            {
                _columnType = value;
                OnPropertyChanged("ColumnType");
            }
        }

        /// <summary>
        /// The (full) name of the field this column stores, if any.
        /// </summary>
        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                _fieldName = value;
                OnPropertyChanged("FieldName");
            }
        }

        public bool IsPrimaryKeyColumn
        {
            get { return _isPrimaryKeyColumn; }
            set
            {
                _isPrimaryKeyColumn = value;
                OnPropertyChanged("IsPrimaryKeyColumn");
            }
        }

        public bool IsIdentifierColumn
        {
            get { return _isIdentifierColumn; }
            set
            {
                _isIdentifierColumn = value;
                OnPropertyChanged("IsIdentifierColumn");
            }
        }

        /// <summary>
        /// The name of the first field instance (of an array or block) the column stores; when set
        /// it is used instead of FieldName to find the field in a record.
        /// </summary>
        public string FirstFieldInstanceName
        {
            get { return _firstFieldInstanceName; }
            set
            {
                _firstFieldInstanceName = value;
                OnPropertyChanged("FirstFieldInstanceName");
            }
        }

        /// <summary>
        /// The table that holds this column; null while the column is in no table.
        /// </summary>
        public Table Table
        {
            get { return GetOwner<Table>(); }
        }

        /// <summary>
        /// The column name preceded by the fully qualified name of its table.
        /// </summary>
        public string FullyQualifiedName
        {
            get
            {
                Table table = this.Table;
                if (table == null)
                {
                    return Name;
                }
                return string.Format("{0}.{1}", table.FullyQualifiedName, Name);
            }
        }

        #endregion Properties

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmptyElement = reader.IsEmptyElement;
            _name = reader.GetAttribute("Name") ?? String.Empty;
            _columnType = (ColumnTypeEnum)Enum.Parse(typeof(ColumnTypeEnum), reader.GetAttribute("ColumnType"), true);
            _fieldName = reader.GetAttribute("FieldName");
            _isPrimaryKeyColumn = XmlConvert.ToBoolean(reader.GetAttribute("IsPrimaryKeyColumn"));
            _isIdentifierColumn = XmlConvert.ToBoolean(reader.GetAttribute("IsIdentifierColumn"));
            _firstFieldInstanceName = reader.GetAttribute("FirstFieldInstanceName");
            reader.ReadStartElement("Column");
            if (!isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Column");
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("ColumnType", _columnType.ToString());
            if (_fieldName != null)
            {
                writer.WriteAttributeString("FieldName", _fieldName);
            }
            writer.WriteAttributeString("IsPrimaryKeyColumn", XmlConvert.ToString(_isPrimaryKeyColumn));
            writer.WriteAttributeString("IsIdentifierColumn", XmlConvert.ToString(_isIdentifierColumn));
            if (_firstFieldInstanceName != null)
            {
                writer.WriteAttributeString("FirstFieldInstanceName", _firstFieldInstanceName);
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
