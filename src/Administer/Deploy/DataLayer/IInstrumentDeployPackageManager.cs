using System.Collections.Generic;
using PritaNor.Blaise.Administer.DataContract.Deploy;


namespace PritaNor.Blaise.Administer.Deploy.DataLayer
{
    /// <summary>
    /// Stores, retrieves and toggles deployed instrument packages, keyed by either instrument name
    /// or instrument id.
    /// </summary>
    public interface IInstrumentDeployPackageManager
    {
        /// <summary>
        /// Retrieve name and id of the Blaise instruments for which app packages have been deployed.
        /// PROVIDES AN ANDROID ONLY IMPLEMENTATION
        /// </summary>
        /// <returns></returns>
        List<InstrumentMeta> GetAllInstrumentNames();

        /// <summary>
        /// The AppPackage variants fetch the app package form of a deployment, and the plain
        /// variants fetch the regular one.
        /// </summary>
        InstrumentDownloadMessage GetAppPackageByInstrumentName(string instrumentName);

        InstrumentDownloadMessage GetByInstrumentName(string instrumentName);

        InstrumentDownloadMessage GetAppPackageByInstrumentId(string instrumentId);

        InstrumentDownloadMessage GetByInstrumentId(string instrumentId);

        /// <summary>
        /// Stores the package from tempFileName under surveyRoot; isApppackage marks it as an app
        /// package and defaults to false.
        /// </summary>
        string Save(InstrumentMeta meta, string tempFileName, string surveyRoot, bool isApppackage = false);

        void Delete(InstrumentMeta instrument);

        /// <summary>
        /// Set an instrument as active
        /// </summary>
        /// <param name="instrumentId">The id of the instrument</param>
        void ActivateInstrument(string instrumentId);

        /// <summary>
        /// Set an instrument as inactive
        /// </summary>
        /// <param name="instrumentId">The id of the instrument</param>
        void DeactivateInstrument(string instrumentId);

        /// <summary>
        /// Gets all Installed (i.e. Active and Not Deleted) CATI Instruments for a role
        /// </summary>
        /// <param name="role">The instrument role</param>
        /// <returns>Instrument information</returns>
        List<InstrumentMeta> GetCatiInstruments(string role);
    }
}
