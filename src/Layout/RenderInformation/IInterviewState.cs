using System;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// This interface provides information about the state of the instrument,
    /// and the current interview session.
    /// </summary>
    public interface IInterviewState
    {
        /// <summary>
        /// The unique identifier for the installed service.
        /// </summary>
        Guid InstrumentGuid { get; }

        /// <summary>
        /// Current language name.
        /// </summary>
        string LanguageName { get; }

        /// <summary>
        /// Current parallel model name, if applicable.
        /// </summary>
        string ParallelName { get; }

        /// <summary>
        /// The ActualLayoutSet Name.
        /// </summary>
        string ActualLayoutSetName { get; }

        /// <summary>
        /// Active field name.
        /// </summary>
        string ActiveFieldName { get; }

        /// <summary>
        /// Custom page name.
        /// </summary>
        string CustomPageName { get; }

        /// <summary>
        /// Format name.
        /// </summary>
        string DataEntrySettingsName { get; }

        /// <summary>
        /// Set group name.
        /// </summary>
        string LayoutSetGroupName { get; }

        /// <summary>
        /// Current session ID.
        /// </summary>
        string RuleSessionId { get; }

        /// <summary>
        /// Name of the server park/cluster currently used.
        /// </summary>
        string ServerPark { get; }

        /// <summary>
        /// Style name.
        /// </summary>
        string StyleName { get; }

        /// <summary>
        /// Instrument name.
        /// </summary>
        string InstrumentName { get; }

        /// <summary>
        /// Iternal ID of a block field.
        /// </summary>
        int? FormID { get; }
    }
}
