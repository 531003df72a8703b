using System;
using System.Data;
using System.Linq;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// A DataSet representing a Blaise database, with the behaviour used for update of a Blaise database that is shared across multiple processes or operations.
    /// In this implementation, any records and changes that occur in the primary instance of a record will not be automatically updated in the DataSet representing
    /// the database. To update the DataSet these changes have to be performed using the DataAdapter methods.
    /// </summary>
    public class SharedDataSet : ExclusiveDataSet, IDataSet
    {
        private readonly object _navigateLock = new object();

        internal SharedDataSet(DataInterface dataInterface, bool includeStructure)
            : base(dataInterface, includeStructure)
        {}
        internal SharedDataSet(DataInterface dataInterface) : base(dataInterface)
        {}
        internal SharedDataSet(DataStructure.IDataRecord dataRecord) : base(dataRecord)
        {}

        /// <summary>
        /// Returns a record from the main table in the current database based on the search parameters specified.
        /// </summary>
        /// <param name="navigationType">The type of navigation to be performed (Before, After, First, Last, Previous or Next)</param>
        /// <param name="keyName">The name of the key lookup to use for the search</param>
        /// <param name="keyFields">The list of Field values to perform a search for</param>
        public override DataRow Navigate(NavigationTypeEnum navigationType, string keyName, System.Collections.Generic.IEnumerable<IFieldData> keyFields = null)
        {
            // since the navigate method on a Dataset is not thread safe, lock while executing.
            lock (this._navigateLock)
            {
                // The navigation table is resolved once and cached for the life of this DataSet.
                // Later changes to the main table name are not picked up.
                if (this._navigationTable == null)
                {
                    var namedObject = this._dataInterface.MainTable;
                    if (namedObject != null)
                    {
                        // The main table must already be loaded into the internal DataSet. This
                        // class never creates it, so navigation fails rather than returning an
                        // empty table.
                        if (this._dataSet.Tables.Contains(namedObject.Name))
                        {
                            this._navigationTable = this._dataSet.Tables[namedObject.Name];
                        }
                        else
                        {
                            throw new BlaiseDataProviderException("Error while trying to navigate. The internal DataSet does not contain a suitable navigation table");
                        }
                    }
                    else
                    {
                        throw new BlaiseDataProviderException("Error while trying to navigate. The internal DataSet does not contain a suitable navigation table");
                    }
                }

                // An empty table falls through and returns null for every navigation type,
                // including Next and Previous without a key. An empty table never throws here.
                if (this._navigationTable.Rows.Count > 0)
                {
                    switch (navigationType)
                    {
                        // First and Last read position in the cached DataTable, so the result
                        // follows the row order in that table. Rows added in the shared database
                        // through other processes are not seen.
                        case NavigationTypeEnum.First :
                            return this._navigationTable.Rows[0];

                        case NavigationTypeEnum.Last :
                            return this._navigationTable.Rows[this._navigationTable.Rows.Count - 1];
                        // Next and Previous only validate that a start key is given, then break.
                        // Even with a key they still reach the final return and yield null. No
                        // key-based lookup happens in this method.
                        case NavigationTypeEnum.Next:
                            if (keyFields == null || keyFields.Count() == 0)
                            {
                                throw new BlaiseDataProviderException("Cannot read the next record in a shared DataSet without a specified start key value");
                            }
                            break;
                        case NavigationTypeEnum.Previous:
                            if (keyFields == null || keyFields.Count() == 0)
                            {
                                throw new BlaiseDataProviderException("Cannot read the previous record in a shared DataSet without a specified start key value");
                            }
                            break;
                    }
                }
                // Reached for an empty table, for Next or Previous, and for any navigation type
                // not handled above, such as Before and After.
                return null;
            }
        }
    }
}
