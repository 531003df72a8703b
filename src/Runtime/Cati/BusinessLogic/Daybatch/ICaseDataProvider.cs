using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.Session.IServiceContract;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    /// <summary>
    /// This interface provides a data provider to the calling of the day batch process.
    /// This way a user can specify a custom provider to change where the cases get imported.
    /// </summary>
    public interface ICaseDataProvider
    {
        /// <summary>
        /// Set or gets the data service
        /// </summary>
        IDataService DataService { get; set; }

        /// <summary>
        /// Session service
        /// </summary>
        ISessionService SessionService { get; set; }

        /// <summary>
        /// Sets or gets the data model
        /// </summary>
        IPreparedDatamodel DataModel { get; set; }

        /// <summary>
        /// Gets a reference to the current data record.
        /// </summary>
        IDataRecord CurrentRecord { get; }

        /// <summary>
        /// Reads the next record into CurrentRecord
        /// </summary>
        /// <returns>Returns true if the read was successful, false if no more records can be read.</returns>
        bool ReadNext();

        /// <summary>
        /// Returns the primary key value for the current record.
        /// </summary>
        string GetPrimaryKeyValue();

        /// <summary>
        /// Resets the reading from the provider
        /// </summary>
        void Reset();


        /// <summary>
        /// Determines if a case exists, based on a primary key.
        /// </summary>
        /// <param name="primaryKey">A case's primary key.</param>
        /// <returns>Returns if a case with said primary key exists.</returns>
        bool CaseExists(string primaryKey);


    }
}
