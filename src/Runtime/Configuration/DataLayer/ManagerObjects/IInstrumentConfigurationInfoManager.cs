using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Configuration.DataLayer.ManagerObjects
{
    /// <summary>
    /// Reads and writes instrument configurations; the lookups return null when nothing matches.
    /// </summary>
    public interface IInstrumentConfigurationInfoManager
    {
        /// <summary>
        /// Gets all instrument names.
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> GetAllInstrumentNames();

        /// <summary>
        /// Gets all instruments.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IInstrumentConfigurationInfo> GetAllInstruments();

        /// <summary>
        /// Gets the instrument configuration.
        /// </summary>
        /// <param name="instrumentId">The instrument id.</param>
        /// <returns></returns>
        IInstrumentConfigurationInfo GetInstrumentConfiguration(string instrumentId);

        /// <summary>
        /// Gets the instrument configuration by name.
        /// </summary>
        /// <param name="instrumentName">Name of the Instrument</param>
        /// <returns></returns>
        IInstrumentConfigurationInfo GetInstrumentConfigurationByName(string instrumentName);

        /// <summary>
        /// Gets the instrument configuration by location (surveyRoot and startPageName)
        /// </summary>
        /// <param name="surveyRoot">The survey root.</param>
        /// <param name="startPageName">Name of the start page.</param>
        /// <returns></returns>
        IInstrumentConfigurationInfo GetInstrumentConfigurationByLocation(string surveyRoot, string startPageName);

        /// <summary>
        /// Inserts the instrument configuration.
        /// </summary>
        /// <param name="instrumentConfiguration">The instrument configuration.</param>
        void InsertInstrumentConfiguration(IInstrumentConfigurationInfo instrumentConfiguration);
        
        /// <summary>
        /// Updates the instrument configuration.
        /// </summary>
        /// <param name="instrumentConfiguration">The instrument configuration.</param>
        void UpdateInstrumentConfiguration(IInstrumentConfigurationInfo instrumentConfiguration);

        /// <summary>
        /// Deletes the instrument configuration.
        /// </summary>
        /// <param name="instrumentId">The instrument id.</param>
        void DeleteInstrumentConfiguration(string instrumentId);

        /// <summary>
        /// Constructs an instrument configuration info.
        /// </summary>
        /// <param name="instrumentName">Name of the instrument.</param>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="serverparkName">The serverpark name.</param>
        /// <param name="startpageName">The startpage name.</param>
        /// <param name="surveyRoot">The survey root.</param>
        /// <param name="content">The configuration file content.</param>
        /// <returns></returns>
        IInstrumentConfigurationInfo ConstructInstrumentConfigurationInfo(string instrumentName, string instrumentId, string serverparkName, string startpageName, string surveyRoot, string content);

        /// <summary>
        /// Gets the server park instruments.
        /// </summary>
        /// <param name="parkName">Name of the park.</param>
        /// <returns></returns>
        IEnumerable<IInstrumentConfigurationInfo> GetServerParkInstruments(string parkName);
    }
}
