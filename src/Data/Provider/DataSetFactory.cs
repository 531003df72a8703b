using System;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.GeneralDataInterface;

namespace PritaNor.Blaise.Data.Provider
{

    /// <summary>
    /// This is a class that offers static methods to create BlaiseDataSets for a connected data interface.
    /// Using the 
    /// <see cref="M:PritaNor.Blaise.Data.Provider.DataSetFactory.Create(PritaNor.Blaise.Data.Interface.DataInterface)" />
    /// method to create BlaiseDataSet objects
    /// </summary>
    public static class DataSetFactory
    {
        /// <summary>
        /// Create a BlaiseDataSet object based on the given DataInterface.
        /// </summary>
        /// <param name="dataInterface">The data interface whoms structure is represented by this BlaiseDataSet.
        /// In most cases this will be in the format DatabaseInterface::LocalDataInterface. 
        /// This parameter must not be null (Nothing) and the data interface should represent a Blaise data source.
        /// </param>
        /// <param name="includeStructure">Boolean value indicating whether or not properties etc need to be included in the BlaiseDataSet.
        /// Changing this value to false (default is true) will improve performance of the BlaiseDataSet.</param>
        /// <returns>A BlaiseDataSet object that represents the structure of the given data interface. This value cannot be null. 
        /// If the DataInterface is null an BlaiseDataProviderException is thrown.
        /// </returns>
        public static IDataSet Create(DataInterface dataInterface, bool includeStructure)
        {
            // Every path below either assigns a dataset and returns it or throws, so callers never
            // receive null.
            IDataSet dataSet = null;
            try
            {
                if (dataInterface == null)
                {
                    // The message is passed as the parameter name argument, and the outer catch
                    // rewraps it, so callers see only BlaiseDataProviderException.
                    throw new ArgumentNullException("DataInterface has not been assigned. Cannot create DataSet");
                }
                // The connection string is built with the internal password so the access mode can
                // be read from the full settings, not from a partial description.
                string connectionString = ((DataInterfaceBase)dataInterface).ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD());
                // note that exclusive access is used in essence when the access mode is set to exclusive.
                // this means the whole connection string needs to be considered
                if(!string.IsNullOrWhiteSpace(connectionString))
                {
                    // Only the AccessMode setting decides the dataset kind; Exclusive gives
                    // ExclusiveDataSet, any other mode gives SharedDataSet.
                    var bcs = new BlaiseConnectionStringBuilder(connectionString);
                    if (bcs.AccessMode == AccessModeEnum.Exclusive)
                    {
                        dataSet = new ExclusiveDataSet(dataInterface, includeStructure);
                    }
                    else
                    {
                        dataSet = new SharedDataSet(dataInterface, includeStructure);
                    }
                }
                else
                {
                    // An empty or whitespace connection string carries no access mode, so
                    // exclusive access is the fallback.
                    dataSet = new ExclusiveDataSet(dataInterface, includeStructure);
                }
                return dataSet;
            }
            catch (Exception err)
            {
                // All failures, including the null check and builder parse errors, are rewrapped
                // with the original message only; the inner exception and stack trace are not
                // kept.
                throw new BlaiseDataProviderException(string.Format("Cannot create DataSet. The following error occured:\r\n:{0}",err.Message));
            }
        }

        /// <summary>
        /// Create a BlaiseDataSet object based on the given DataInterface using exclusive DataInterface in-depth components.
        /// This method will create a BlaiseDataSet to enable data browsing and updating. It will also include properties, checks and (if it exists) the audittrail.
        /// </summary>
        /// <param name="dataInterface">The data interface whoms structure is represented by this BlaiseDataSet.
        /// In most cases this will be in the format DatabaseInterface::LocalDataInterface. 
        /// This parameter must not be null (Nothing) and the data interface should represent a Blaise data source.
        /// </param>
        /// <returns>A BlaiseDataSet object that represents the structure of the given data interface. This value cannot be null. 
        /// If the DataInterface is null an BlaiseDataProviderException is thrown.
        /// </returns>
        public static IDataSet Create(DataInterface dataInterface)
        {
            // Structure is always included with this overload, trading speed for properties,
            // checks and audit trail.
            return Create(dataInterface, true);
        }

        /// <summary>
        /// Create a BlaiseDataSet object based on the given DataInterface using exclusive DataInterface in-depth components.
        /// This method will create a BlaiseDataSet that contains exactly one record. It will also include properties, checks.
        /// </summary>
        /// <param name="dataRecord">A data record to populate the dataset with.
        /// This parameter must not be null (Nothing).
        /// </param>
        /// <returns>A BlaiseDataSet object that represents the structure of the given data record. This value cannot be null. 
        /// If the data record is null an BlaiseDataProviderException is thrown.
        /// </returns>
        public static IDataSet Create(IDataRecord dataRecord)
        {
            try
            {
                // A record-based dataset is always exclusive, whatever the connection settings
                // say.
                return new ExclusiveDataSet(dataRecord);
            }
            catch (Exception err)
            {
                throw new BlaiseDataProviderException(string.Format("Cannot create DataSet. The following error occured:\r\n:{0}", err.Message));
            }
        }
    }
}
