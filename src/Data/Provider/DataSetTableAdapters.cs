/*
 * Creates one table adapter for each table that the data interface lists across its catalogs and
 * schemas. The adapter class is chosen from the table's type, and the adapter gets the DataTable
 * of the same name from the supplied dataset when one exists. Table kinds expected once per model
 * are kept in single fields behind read-only properties. Flat data, flat block data and trigram
 * tables are gathered in dictionaries keyed by fully qualified table name. All of this happens in
 * the constructor, so the adapter set is fixed once an instance exists, and
 * GetSelectCaseTableAdapter then picks the adapter that serves case selection.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

using PritaNor.Blaise.Data.Interface;

namespace PritaNor.Blaise.Data.Provider
{
    internal class DataSetTableAdapters
    {
        private DataSetDataModelInfoTableAdapter _dataModelInfoTableAdapter;
        private DataSetCaseInfoTableAdapter _caseInfoTableAdapter;
        private DataSetTextTableAdapter _textTableAdapter;
        private DataSetCheckInfoTableAdapter _checkInfoTableAdapter;
        private DataSetInDepthTableAdapter _inDepthTableAdapter;
        private DataSetFieldPropertyTableAdapter _fieldPropertyTableAdapter;
        /// <summary>
        /// Key info tables use the flat data adapter class but are kept apart from the flat data
        /// dictionary.
        /// </summary>
        private DataSetFlatDataTableAdapter _keyInfoTableAdapter;
        private DataSetIDInfoTableAdapter _idInfoTableAdapter;
        private DataSetFormInfoTableAdapter _formInfoTableAdapter;
        private DataSetTrigramNumberTableAdapter _trigramNumberTableAdapter;
        private DataSetTrigramSearchTableAdapter _trigramSearchTableAdapter;

        /// <summary>
        /// Passed unchanged to every adapter the constructor creates.
        /// </summary>
        private PritaNor.Blaise.Data.Interface.DataInterface _dataInterface;
        /// <summary>
        /// Trigram adapters keyed by fully qualified table name; the comparer ignores case, so two
        /// names differing only in case collide.
        /// </summary>
        private Dictionary<string, DataSetBaseTableAdapter> _trigramTableAdapters;
        /// <summary>
        /// Flat data and flat block data adapters share this dictionary, keyed by fully qualified
        /// table name without regard to case.
        /// </summary>
        private Dictionary<string, DataSetBaseTableAdapter> _flatDataTableAdapters;

        /// <summary>
        /// These properties return null for any table kind that the data interface did not list.
        /// </summary>
        internal DataSetDataModelInfoTableAdapter DataModelInfoTableAdapter
        {
            get{ return _dataModelInfoTableAdapter; }
        }

        internal DataSetCaseInfoTableAdapter CaseInfoTableAdapter
        {
            get { return _caseInfoTableAdapter; }
        }

        internal DataSetTextTableAdapter TextTableAdapter
        {
            get{ return _textTableAdapter;}
        }

        internal DataSetCheckInfoTableAdapter CheckInfoTableAdapter
        {
            get{ return _checkInfoTableAdapter; }
        }

        internal DataSetInDepthTableAdapter InDepthTableAdapter
        {
            get { return _inDepthTableAdapter; }
        }

        internal DataSetFieldPropertyTableAdapter FieldPropertyTableAdapter
        {
            get { return _fieldPropertyTableAdapter; }
        }

        internal DataSetFlatDataTableAdapter KeyInfoTableAdapter
        {
            get{ return _keyInfoTableAdapter; }
        }

        internal DataSetIDInfoTableAdapter IdInfoTableAdapter
        {
            get { return _idInfoTableAdapter; }
        }

        internal DataSetFormInfoTableAdapter FormInfoTableAdapter
        {
            get { return _formInfoTableAdapter; }
        }

        internal DataSetTrigramNumberTableAdapter TrigramNumberTableAdapter
        {
            get{ return _trigramNumberTableAdapter; }
        }

        internal DataSetTrigramSearchTableAdapter TrigramSearchTableAdapter
        {
            get{ return _trigramSearchTableAdapter; }
        }

        /// <summary>
        /// Both dictionaries are created in the constructor and are not null after it returns,
        /// though either may be empty.
        /// </summary>
        internal Dictionary<string, DataSetBaseTableAdapter> TrigramTableAdapters
        {
            get{ return _trigramTableAdapters; }
        }

        internal Dictionary<string, DataSetBaseTableAdapter> FlatDataTableAdapters
        {
            get { return _flatDataTableAdapters; }
        }

        /// <summary>
        /// Prefers the case info adapter and falls back to the form info adapter, returned as a
        /// case info adapter. It returns null when the model has neither table type, so callers
        /// must check for null.
        /// </summary>
        internal DataSetCaseInfoTableAdapter GetSelectCaseTableAdapter()
        {
            if(this._caseInfoTableAdapter != null)
            {
                return _caseInfoTableAdapter;
            }
            else if(this._formInfoTableAdapter != null)
            {
                return (DataSetCaseInfoTableAdapter)_formInfoTableAdapter;
            }
            else
            {
                return null;                
            }
        }

        /// <summary>
        /// dataInterface must not be null, otherwise a BlaiseDataProviderException is thrown;
        /// dataSet is read as an ExclusiveDataSet to find the DataTable matching each table name.
        /// </summary>
        internal DataSetTableAdapters(PritaNor.Blaise.Data.Interface.DataInterface dataInterface, IDataSet dataSet)
        {
            if(_flatDataTableAdapters != null && _flatDataTableAdapters.Count > 0)
            {
                return;
            }
            _dataInterface = dataInterface;
            if(dataInterface == null)
            {
                throw new PritaNor.Blaise.Data.Provider.BlaiseDataProviderException("Cannot create TableAdapters for BlaiseDataSet. DataInterface has not been assigned."); 
            }
            if(_flatDataTableAdapters == null)
            {
                _flatDataTableAdapters = new Dictionary<string, DataSetBaseTableAdapter>(StringComparer.OrdinalIgnoreCase);
            }
            if (_trigramTableAdapters == null)
            {
                _trigramTableAdapters = new Dictionary<string, DataSetBaseTableAdapter>(StringComparer.OrdinalIgnoreCase);
            }
            DataSetBaseTableAdapter tableAdapter = null;
            // Walks catalogs, then schemas, then tables, in the order their Values collections
            // return them.
            foreach(Catalog catalog in dataInterface.Catalogs.Values)
            {
                foreach(Schema schema in catalog.Schemas.Values)
                {
                    foreach(Table table in schema.Tables.Values)
                    {
                        // When the dataset has no table of this name, the adapter is still
                        // created, with a null DataTable.
                        DataTable dataTable = null;
                        // This lookup runs before the try block, so an exception raised here is
                        // not wrapped with the table name.
                        if(((dataSet as PritaNor.Blaise.Data.Provider.ExclusiveDataSet).DataSet.Tables).Contains(table.Name))
                        {
                            dataTable = (dataSet as PritaNor.Blaise.Data.Provider.ExclusiveDataSet).DataSet.Tables[table.Name];
                        }
                        // Any failure while building or registering an adapter is rethrown as a
                        // BlaiseDataProviderException naming the table, including a duplicate name
                        // in one of the dictionaries.
                        try
                        {
                            // Table types without a case here get no adapter. For the single-field
                            // kinds, a second table of the same type replaces the adapter stored
                            // earlier, so the last one met wins.
                            switch(table.TableType)
                            {
                                case Table.TableTypeEnum.CaseInfo:
                                    tableAdapter = new DataSetCaseInfoTableAdapter(this._dataInterface, table, dataTable);
                                    this._caseInfoTableAdapter = (DataSetCaseInfoTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.CheckInfo:
                                    tableAdapter = new DataSetCheckInfoTableAdapter(this._dataInterface, table, dataTable);
                                    this._checkInfoTableAdapter = (DataSetCheckInfoTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.DataModelInfo :
                                    tableAdapter = new DataSetDataModelInfoTableAdapter(this._dataInterface, table, dataTable);
                                    this._dataModelInfoTableAdapter = (DataSetDataModelInfoTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.FlatBlockData:
                                    tableAdapter = new DataSetFlatBlockTableAdapter(this._dataInterface, table, dataTable);
                                    // Dictionary.Add throws on an existing key, so two flat tables
                                    // whose names match ignoring case stop construction through
                                    // the catch below.
                                    _flatDataTableAdapters.Add(table.FullyQualifiedName, tableAdapter);
                                    break;
                                case Table.TableTypeEnum.FlatData :
                                    tableAdapter = new DataSetFlatDataTableAdapter(this._dataInterface, table, dataTable);
                                    _flatDataTableAdapters.Add(table.FullyQualifiedName, tableAdapter);
                                    break;
                                case Table.TableTypeEnum.FormInfo :
                                    tableAdapter = new DataSetFormInfoTableAdapter(this._dataInterface, table, dataTable);
                                    this._formInfoTableAdapter = (DataSetFormInfoTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.IDInfo :
                                    tableAdapter = new DataSetIDInfoTableAdapter(this._dataInterface, table, dataTable);
                                    this._idInfoTableAdapter = (DataSetIDInfoTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.InDepth :
                                    tableAdapter = new DataSetInDepthTableAdapter(this._dataInterface, table, dataTable);
                                    this._inDepthTableAdapter = (DataSetInDepthTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.FieldProperty:
                                    tableAdapter = new DataSetFieldPropertyTableAdapter(this._dataInterface, table, dataTable);
                                    this._fieldPropertyTableAdapter = (DataSetFieldPropertyTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.KeyInfo :
                                    // Same adapter class as FlatData, but stored in the key info
                                    // field rather than the flat data dictionary.
                                    tableAdapter = new DataSetFlatDataTableAdapter(this._dataInterface, table, dataTable);
                                    this._keyInfoTableAdapter = (DataSetFlatDataTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.Text :
                                    tableAdapter = new DataSetTextTableAdapter(this._dataInterface, table, dataTable);
                                    this._textTableAdapter = (DataSetTextTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.Trigram :
                                    tableAdapter = new DataSetTrigramTableAdapter(this._dataInterface, table, dataTable);
                                    // Trigram tables may occur many times and are collected like
                                    // flat tables, in their own dictionary.
                                    _trigramTableAdapters.Add(table.FullyQualifiedName, tableAdapter);
                                    break;
                                case Table.TableTypeEnum.TrigramNumber :
                                    tableAdapter = new DataSetTrigramNumberTableAdapter(this._dataInterface, table, dataTable);
                                    this._trigramNumberTableAdapter = (DataSetTrigramNumberTableAdapter)tableAdapter;
                                    break;
                                case Table.TableTypeEnum.TrigramSearch :
                                    tableAdapter = new DataSetTrigramSearchTableAdapter(this._dataInterface, table, dataTable);
                                    this._trigramSearchTableAdapter = (DataSetTrigramSearchTableAdapter)tableAdapter;
                                    break;
                            }
                        }
                        catch(Exception exception)
                        {
                            // The new exception is built from the table name and the caught
                            // exception's message alone, joined with "\n\r" separators.
                            throw new PritaNor.Blaise.Data.Provider.BlaiseDataProviderException(
                                string.Format("Could not initialize database table {0}.\n\rThe following error occured:\n\r{1}", table.Name, exception.Message));
                        }
                    }
                }
            }
        }
    }
}
