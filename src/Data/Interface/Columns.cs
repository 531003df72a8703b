/*
 * Keeps Column objects in a keyed collection, plus a side index, ColumnTypes, holding one column
 * for each type other than BlaiseFieldColumn. Every lookup scans Values in order and returns the
 * first match or null, and field names are compared without regard to case. Add and Clear keep the
 * index in step with the collection, so columns should be added through this Add. Reading XML
 * passes each parsed column through Add, and writing wraps every column in a Columns element.
 */
namespace PritaNor.Blaise.Data.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using PritaNor.Blaise.Data.Shared;

    [Serializable]
	public class Columns : CollectionBase<string, Column>, IXmlSerializable
	{
		/// <summary>
		/// The first column added of each type stays here, and later columns of the same type are
		/// kept only in the main collection.
		/// </summary>
		internal Dictionary<ColumnTypeEnum, Column> ColumnTypes = new Dictionary<ColumnTypeEnum, Column>();

		public Columns(DataInterface dataInterface, object parent)
		{
			this._dataInterface = dataInterface;
			this._parent = parent;
		}

        public void Add(Column column)
        {
            base.Add(column);

            if (column.ColumnType != ColumnTypeEnum.BlaiseFieldColumn 
                && ! ColumnTypes.ContainsKey(column.ColumnType))
            {
                // Only need one of an other column type
                ColumnTypes.Add(column.ColumnType, column);
            }
        }

        public Columns GetColumnsByType(ColumnTypeEnum columnType)
        {
            // The subset shares this collection's data interface and parent, and its own
            // ColumnTypes index is filled through Add.
            var columns = new Columns(_dataInterface, _parent);

            foreach (Column column in Values)
            {
                if (column.ColumnType == columnType)
                {
                    columns.Add(column);
                }
            }
            return columns;
        }

        public Column GetBlaiseFieldColumn(string fieldName, ColumnTypeEnum columnType)
        {
            foreach (Column column in Values)
            {
                // The third argument true makes the match case-insensitive, so "Age" finds a
                // column named "AGE".
                if ((string.Compare(column.FieldName, fieldName, true) == 0)
                    && (column.ColumnType == columnType))
                {
                    return column;
                }
            }

            return null;
        }

        /// <summary>
        /// The column of a field's value, or the key column (QuestionName) that holds a key field.
        /// </summary>
        public Column GetBlaiseFieldColumn(string fieldName)
        {
            foreach (Column column in Values)
            {
                if ((string.Compare(column.FieldName, fieldName, true) == 0) 
                    && (column.ColumnType == ColumnTypeEnum.BlaiseFieldColumn || column.ColumnType == ColumnTypeEnum.QuestionName))
                {
                    return column;
                }
            }

            return null;
        }

        public Column GetFirstColumnByType(ColumnTypeEnum columnType)
        {
            foreach (Column column in Values)
            {
                if (column.ColumnType == columnType)
                {
                    return column;
                }
            }

            return null;
        }

        public new void Clear()
        {
            base.Clear();
            // Clearing the index too stops it from pointing at columns that are gone.
            ColumnTypes.Clear();
        }

		#region IXmlSerializable Members

        public XmlSchema GetSchema()
		{
			return null;
		}

        public new void ReadXml(XmlReader reader)
		{
            reader.ReadStartElement();
            // Each Column.ReadXml call must move the reader past its element, or this loop never
            // reaches the closing element.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                var item = new Column();
                item.ReadXml(reader);
                // Going through Add fills ColumnTypes as well as the collection.
                Add(item);
            }
            reader.ReadEndElement();
        }

        public new void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Columns");
            foreach (Column column in Values)
            {
                column.WriteXml(writer);
            }
            // An explicit end tag is written even with no columns, giving <Columns></Columns>.
            writer.WriteFullEndElement();
        }
        #endregion
    }
}
