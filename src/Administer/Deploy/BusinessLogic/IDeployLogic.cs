/*
 * Declares the contracts for deploying, listing, fetching, activating, deactivating and removing
 * instruments, with an enum of outcomes that the upload-message deploy reports.
 */
namespace PritaNor.Blaise.Administer.Deploy.BusinessLogic
{
    using System.Collections.Generic;

    using PritaNor.Blaise.Administer.DataContract.Deploy;

    /// <summary>
    /// Returned only by the DeployInstrument overload that takes an upload message; the overload
    /// that takes an explicit target returns nothing.
    /// </summary>
    public enum EDeployResult
    {
        OK,
        DataIsInCompatible,
        MetaIsInvalid,
        NoPages,
        NotInSamePark,
        NotInSameSurveyRoot
    }

    public interface IDeployLogic
    {
        #region Public Methods and Operators

        EDeployResult DeployInstrument(InstrumentUploadMessage package);
        void DeployInstrument(InstrumentMeta instrument, IServerDefinition target);

        void RemoveInstrument(InstrumentMeta instrument);

        List<InstrumentMeta> GetListOfInstruments();

        /// <summary>
        /// Takes the same request type and returns the same message type as GetInstrument.
        /// </summary>
        InstrumentDownloadMessage GetInstrumentAppPackage(InstrumentDownloadRequestMessage request);

        InstrumentDownloadMessage GetInstrument(InstrumentDownloadRequestMessage request);

        void DeactivateInstrument(InstrumentMeta instrument);

        void ActivateInstrument(InstrumentMeta instrument);

        string GetSurveyPath(string serverparkname);

        List<InstrumentMeta> GetCatiInstruments(string role);
        #endregion
    }



}
