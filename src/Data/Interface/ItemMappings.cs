/*
 * Keeps a case-insensitive map from upper-cased field names to ItemMapping entries, each holding
 * an ItemID and the columns bound to that field. InitItemMappings walks a record's field tree
 * depth-first and numbers every data field through one shared ref counter. The Add… methods bind
 * columns to a field, creating its entry the first time the name is seen. Remove unbinds a column
 * and drops the entry once it has no columns left. Fields with the same name share one entry, so
 * each later call overwrites its ItemID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using System.Collections;
using Convert = System.Convert;

namespace PritaNor.Blaise.Data.Interface
{
    public class ItemMappings
    {
        #region Private fields

        /// <summary>
        /// Callers upper-case keys before storing them, and the OrdinalIgnoreCase comparer also
        /// lets lookups match in any letter case.
        /// </summary>
        private Dictionary<string, ItemMapping> _itemMappings = new Dictionary<string, ItemMapping>(StringComparer.OrdinalIgnoreCase);

        #endregion Private fields



        #region Constructors

        /// <summary>
        /// Constructor for the ItemMappings class
        /// </summary>
        internal ItemMappings()
        {
        }

        #endregion Constructors



        #region Private methods

        /// <summary>
        /// The visiting order sets the numbering: fields A, Block{B, C}, D give A=0, B=1, C=2, D=3.
        /// </summary>
        private void InitItemMappings(IFieldCollection fields, ref Int32 index)
        {
            // A field that is not a block, an array or a data field gets no mapping and uses up no
            // index.
            foreach (IField field in fields)
            {
                // Add each block's fields
                if (field is BlockField)
                {
                    // The branches are tested in this order, so a field that matches more than one
                    // type test goes to the first matching branch.
                    InitItemMappings((field as BlockField).Fields, ref index);
                }
                // Add array fields
                else if (field is ArrayField)
                {
                    // The type test is on the ArrayField class, but the value passed on is used
                    // through the IArrayField interface.
                    IArrayField arrayField = (field as IArrayField);
                    AddFieldMappingsForArrayField(arrayField, ref index);

                }
                // Add data fields
                else if (field is IDataField)
                {
                    AddFieldMappingForDataField((field as IDataField), ref index);
                }
            }
        }

        internal void InitItemMappings(IDataRecord dataRecord)
        {
            if (dataRecord != null)
            {
                // The counter starts at -1 because AddFieldMappingForDataField increments it
                // before use, so the first data field gets "0". A null record leaves the map
                // unchanged.
                Int32 index = -1;
                InitItemMappings(dataRecord.Fields, ref index);
            }
        }

        private void AddFieldMappingsForArrayField(IArrayField arrayField, ref Int32 index)
        {
            // Each array element is handled like a field in the main walk. Here the IDataField
            // test comes before the ArrayField test, the reverse of the order in InitItemMappings.
            IEnumerator<IField> fieldsEnum = arrayField.GetEnumerator();
            fieldsEnum.Reset();
            IField currentField = null;

            while (fieldsEnum.MoveNext())
            {
                currentField = fieldsEnum.Current;
                if (currentField is BlockField)
                {
                    InitItemMappings((currentField as BlockField).Fields, ref index);
                }
                else if (currentField is IDataField)
                {
                    AddFieldMappingForDataField(currentField as IDataField, ref index);
                }
                else if (currentField is ArrayField)
                {
                    IArrayField childArrayField = (currentField as IArrayField);
                    AddFieldMappingsForArrayField(childArrayField, ref index);
                }
            }
        }

        /// <summary>
        /// The index is incremented even when the name is already mapped. For a name seen at
        /// positions 2 and 5, the entry ends with ItemID "5" and keeps the FullName it was created
        /// with.
        /// </summary>
        private void AddFieldMappingForDataField(IDataField dataField, ref Int32 index)
        {
            ItemMapping itemMapping = null;
            string fieldName = null;

            fieldName = dataField.Name.ToUpperInvariant();
            index++;

            if (this.ContainsKey(fieldName))
            {
                itemMapping = this[fieldName];
                itemMapping.ItemID = Convert.ToString(index);
            }
            else
            {
                // A new entry is keyed by the upper-cased short Name but labelled with the field's
                // FullName.
                itemMapping = new ItemMapping(dataField.FullName, Convert.ToString(index), ItemMapping.ItemTypeEnum.Field);
                _itemMappings.Add(fieldName, itemMapping);
            }
        }

        #endregion Private methods


        #region Internal Methods

        /// <summary>
        /// Add fieldID for in depth mappings
        /// </summary>
        internal void AddFieldIDMappings(IDataRecord dataRecord, Table inDepthTable)
        {
            // Numbers the record's data fields from 0 in GetDataFields order and binds each one to
            // the first column in inDepthTable whose type matches its data type. For example,
            // String, Boolean and Blob fields get IDs 0, 1 and 2 and the first Value, Boolean and
            // Block columns.
            if (dataRecord != null)
            {
                Column column = null;
                ItemMapping itemMapping = null;
                Int32 index = -1;
                string fieldName = null;

                foreach (IDataField dataField in dataRecord.Fields.GetDataFields())
                {
                    fieldName = dataField.Name.ToUpperInvariant();

                    index++;
                    // Blob and Integer select a Block column, Datetime and String a Value column,
                    // Boolean a Boolean column, and any other data type a Key column.
                    switch (dataField.Value.DataType)
                    {
                        case PritaNor.Blaise.Meta.ValueTypes.DataType.Blob:
                            {
                                column = inDepthTable.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.Block);
                                break;
                            }
                        case PritaNor.Blaise.Meta.ValueTypes.DataType.Datetime:
                        case PritaNor.Blaise.Meta.ValueTypes.DataType.String:
                            {
                                column = inDepthTable.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.Value);
                                break;
                            }
                        case PritaNor.Blaise.Meta.ValueTypes.DataType.Boolean:
                            {
                                column = inDepthTable.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.Boolean);
                                break;
                            }
                        case PritaNor.Blaise.Meta.ValueTypes.DataType.Integer:
                            {
                                column = inDepthTable.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.Block);
                                break;
                            }
                        default:
                            {
                                column = inDepthTable.Columns.GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.Key);
                                break;
                            }
                    }

                    if (this.ContainsKey(fieldName))
                    {
                        itemMapping = this[fieldName];
                        // Re-set the ItemID for each block
                        itemMapping.ItemID = Convert.ToString(index);
                        itemMapping.Columns.Add(column.FullyQualifiedName, column);
                    }
                    else
                    {
                        // Unlike InitItemMappings, a new entry here is labelled with the
                        // upper-cased Name, not the FullName.
                        itemMapping = new ItemMapping(fieldName, Convert.ToString(index), ItemMapping.ItemTypeEnum.Field);
                        itemMapping.Columns.Add(column.FullyQualifiedName, column);
                        _itemMappings.Add(fieldName, itemMapping);
                    }
                }
            }
        }

        /// <summary>
        /// ItemID comes from dataField.ID, not from a counter. The mapping is handed back through
        /// the ref parameter whether it already existed or was just created, and the chosen column
        /// is returned.
        /// </summary>
        internal Column AddInDepthMapping(IDataField dataField, Table inDepthTable, ColumnTypeEnum columnType, ref ItemMapping itemMapping)
        {
            Column column = null;
            string fieldName = null;

            fieldName = dataField.Name;
            column = inDepthTable.Columns.GetFirstColumnByType(columnType);

            if (this.ContainsKey(fieldName.ToUpperInvariant()))
            {
                itemMapping = this[fieldName.ToUpperInvariant()];
                // Re-set the ItemID for each block
                itemMapping.ItemID = dataField.ID;
                itemMapping.Columns.Add(column.FullyQualifiedName, column);
            }
            else
            {
                itemMapping = new ItemMapping(fieldName.ToUpperInvariant(), dataField.ID, ItemMapping.ItemTypeEnum.Field);
                itemMapping.Columns.Add(column.FullyQualifiedName, column);
                _itemMappings.Add(fieldName.ToUpperInvariant(), itemMapping);
            }
            return column;
        }

        /// <summary>
        /// Works like AddInDepthMapping, except that the caller supplies the column, and the same
        /// column is returned.
        /// </summary>
        internal Column AddFlatBlockMapping(IDataField dataField, Column column, ref ItemMapping itemMapping)
        {
            // Get the field name from the IDataField.
            string fieldName = null;

            fieldName = dataField.Name.ToUpperInvariant();
            // See if this field is already in the list of field mappings.
            if (this.ContainsKey(fieldName.ToUpperInvariant()))
            {
                itemMapping = this[fieldName];
                itemMapping.ItemID = dataField.ID;
                itemMapping.Columns.Add(column.FullyQualifiedName, column);
            }
            else
            {
                itemMapping = new ItemMapping(fieldName, dataField.ID, ItemMapping.ItemTypeEnum.Field);
                itemMapping.Columns.Add(column.FullyQualifiedName, column);
                _itemMappings.Add(fieldName, itemMapping);
            }
            return column;
        }

        /// <summary>
        /// Columns with a null, empty or whitespace-only FieldName are ignored.
        /// </summary>
        internal void Add(Column column)
        {
            if (String.IsNullOrWhiteSpace(column.FieldName) == false)
            {
                string fieldName = column.FieldName.ToUpperInvariant();
                if (_itemMappings.ContainsKey(fieldName))
                {
                    _itemMappings[fieldName].Columns.Add(column.FullyQualifiedName, column);
                }
                else
                {
                    // The ItemID stays "-1" until a later Init, AddFieldIDMappings or Add… call
                    // finds the name and overwrites it.
                    ItemMapping itemMapping = new ItemMapping(fieldName, "-1", ItemMapping.ItemTypeEnum.Field);
                    itemMapping.Columns.Add(column.FullyQualifiedName, column);
                    _itemMappings.Add(fieldName, itemMapping);
                }
            }
        }

        public bool ContainsKey(String key)
        {
            // A null or empty key returns false instead of throwing.
            return !String.IsNullOrEmpty(key) && _itemMappings.ContainsKey(key.ToUpper());
        }

        internal bool Remove(Column column)
        {
            // A null FieldName is looked up as the empty string.
            string fieldName = (column.FieldName ?? String.Empty).ToUpper();
            if (_itemMappings.ContainsKey(fieldName))
            {
                _itemMappings[fieldName].Columns.Remove(column.FullyQualifiedName);
                // The entry and its ItemID are dropped once its last column is removed. The method
                // returns true whether or not a mapping was found.
                if (_itemMappings[fieldName].Columns.Count == 0)
                {
                    _itemMappings.Remove(fieldName);
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        #endregion Internal Methods


        #region Public properties

        public ICollection<ItemMapping> Values
        {
            // This is the dictionary's live value collection, so it reflects later changes to the
            // map.
            get { return _itemMappings.Values; }
        }

        public ItemMapping this[String key]
        {
            // An unknown key throws KeyNotFoundException and a null key throws
            // NullReferenceException, so check ContainsKey first.
            get { return _itemMappings[key.ToUpper()]; }
        }

        internal void Clear()
        {
            _itemMappings.Clear();
        }
        public int Count
        {
            get { return _itemMappings.Count; }
        }
        #endregion Public properties
    }
}
