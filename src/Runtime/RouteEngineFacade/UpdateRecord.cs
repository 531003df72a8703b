/*
 * Collects field updates and check updates for one data record in two collections built on the
 * same record. ContainsData is true when either collection holds an entry, and FormStatus reads
 * and writes the record's own status directly.
 */
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    class UpdateRecord: IUpdateRecordEx
    {
        UpdateFieldCollection _updateFields;
        UpdateCheckCollection _updateChecks;
        IDataRecord _record;
        
        internal UpdateRecord(IDataRecord record)
        {
            _record = record;
            _updateFields = new UpdateFieldCollection(record);
            _updateChecks = new UpdateCheckCollection(record);
        }

        #region IUpdateRecord Members

        public IUpdateFieldCollection Fields { get { return _updateFields; } }

        public IUpdateCheckCollection Checks { get { return _updateChecks; } }

        public bool ContainsData { get { return _updateFields.ContainsData || _updateChecks.ContainsData; } }

        #endregion

        #region IUpdateRecordEx Members

        public FormStatus FormStatus { get { return _record.FormStatus; } set { _record.FormStatus = value; } }

        #endregion

        #region IUpdateRecordEx Members


        /// <summary>
        /// Returns the same field collection as Fields, typed as the extended interface.
        /// </summary>
        public IUpdateFieldCollectionEx UpdateFields { get { return _updateFields; } }

        #endregion
    }
}
