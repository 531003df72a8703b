/*
 * Operations ConfigurationLogic offers on stored instrument configurations: lookups by id, name,
 * location and server park, listing, saving, deleting and switching status. Id and name lookups
 * may be answered from a shared cache.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
    public interface IInstrumentConfigurationLogic
    {
        IEnumerable<string> GetAllInstrumentNames();

        IEnumerable<IInstrumentConfiguration> GetAllInstruments();

        void DeleteInstrumentConfiguration(string instrumentId);

        IInstrumentConfiguration GetInstrumentConfiguration(string instrumentId);

        IInstrumentConfiguration GetInstrumentConfigurationByName(string instrumentName);

        IInstrumentConfiguration GetInstrumentConfigurationByLocation(string surveyRoot, string startPageName);

        /// <summary>
        /// ConfigurationLogic accepts only InstrumentConfiguration instances that pass IsValid.
        /// </summary>
        void SetInstrumentConfiguration(IInstrumentConfiguration configuration);

        void DeactivateInstrument(string instrumentId);

        /// <summary>
        /// ConfigurationLogic implements this by storing Status "Active"; DeactivateInstrument
        /// stores "Inactive".
        /// </summary>
        void ActivateInstrument(string instrumentId);

	    IEnumerable<IInstrumentConfiguration> GetServerParkInstruments(string serverparkName);

    }
}
