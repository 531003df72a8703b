/*
 * Defines the data-entry settings the client applies, in three contract versions: 2013/03, then
 * 2014/09 adding the audit trail level, then 2015/11 adding record locking and the culture source.
 * Each DataEntrySettings version wraps the ClientSettings of the same version, and its
 * GetClientSettings hands that back as IClientSettings. Readers can therefore use the four shared
 * members without knowing the version, and test for IHasAuditTrailLevel to get the level.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings
{
    /// <summary>
    /// Which parts of a page the client refreshes after an answer: all of it, or only the editable fields.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum PageRefreshMode
    {
        [EnumMember] All,
        [EnumMember] Editable,

        /// <summary>
        /// An alias rather than a third mode: it shares Editable's value 1 and has no EnumMember,
        /// so code cannot tell the two apart once one is assigned.
        /// </summary>
        NoPageRefresh = Editable,

        // The data-entry settings' modes (Instrument.Settings), which Runtime.InstrumentDefinition.BusinessLogic converts by name.
        [EnumMember] QuestionChange = 2,
        [EnumMember] PageSwitch
    }

    /// <summary>
    /// How much the audit trail records, as in the layout.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum AuditTrailLevel
    {
        /// <summary>
        /// Values are fixed explicitly, rising from None 0 to Keyboard 5, so each member keeps its
        /// number even if members are reordered in the source.
        /// </summary>
        [EnumMember] None = 0,
        [EnumMember] Session = 1,
        [EnumMember] Page = 2,
        [EnumMember] Field = 3,
        [EnumMember] Answer = 4,
        [EnumMember] Keyboard = 5
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public enum CultureSource
    {
        /// <summary>
        /// Client is 0 and is therefore the default, so a ClientSettings3 whose CultureSource is
        /// never set, or is missing when deserialized, uses Client.
        /// </summary>
        [EnumMember] Client,
        [EnumMember] DatamodelLanguage
    }

    public interface IClientSettings
    {
        bool HideSpecialAnswerFirstTime { get; set; }
        bool HideSpecialAnswerWhenResponse { get; set; }
        bool SolveErrorsImmediately { get; set; }
        PageRefreshMode PageRefreshMode { get; set; }
    }

    /// <summary>
    /// Only ClientSettings2 and ClientSettings3 implement this interface; ClientSettings has no
    /// level, so code given an IClientSettings must test for it before reading the level.
    /// </summary>
    public interface IHasAuditTrailLevel
    {
        AuditTrailLevel AuditTrailLevel { get; set; }
    }

    public interface IDataEntrySettings
    {
        string Name { get; set; }
        /// <summary>
        /// Returns the version's own ClientSettings typed as the shared interface; the result is
        /// null when ClientSettings is unset.
        /// </summary>
        IClientSettings GetClientSettings();
    }

    /// <summary>
    /// The data-entry settings the client applies itself.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ClientSettings : IClientSettings
    {
        [DataMember]
        public bool HideSpecialAnswerFirstTime { get; set; }

        [DataMember]
        public bool HideSpecialAnswerWhenResponse { get; set; }

        [DataMember]
        public bool SolveErrorsImmediately { get; set; }

        [DataMember]
        public PageRefreshMode PageRefreshMode { get; set; }
    }

    /// <summary>
    /// Adds the audit trail level.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
    public class ClientSettings2 : IClientSettings, IHasAuditTrailLevel
    {
        [DataMember]
        public bool HideSpecialAnswerFirstTime { get; set; }

        [DataMember]
        public bool HideSpecialAnswerWhenResponse { get; set; }

        [DataMember]
        public bool SolveErrorsImmediately { get; set; }

        [DataMember]
        public PageRefreshMode PageRefreshMode { get; set; }

        [DataMember]
        public AuditTrailLevel AuditTrailLevel { get; set; }
    }

    /// <summary>
    /// Adds record locking and the culture source.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class ClientSettings3 : IClientSettings, IHasAuditTrailLevel
    {
        [DataMember]
        public bool HideSpecialAnswerFirstTime { get; set; }

        [DataMember]
        public bool HideSpecialAnswerWhenResponse { get; set; }

        [DataMember]
        public bool SolveErrorsImmediately { get; set; }

        [DataMember]
        public PageRefreshMode PageRefreshMode { get; set; }

        [DataMember]
        public AuditTrailLevel AuditTrailLevel { get; set; }

        /// <summary>
        /// Exists only in the 2015/11 version and is not exposed by either interface, so readers
        /// must cast to ClientSettings3 to reach ApplyRecordLocking or CultureSource.
        /// </summary>
        [DataMember]
        public bool ApplyRecordLocking { get; set; }

        [DataMember]
        public CultureSource CultureSource { get; set; }
    }

    /// <summary>
    /// Named data-entry settings of the instrument.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class DataEntrySettings : IDataEntrySettings
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Each DataEntrySettings version holds the ClientSettings class of the same namespace
        /// date: ClientSettings here for 2013/03, ClientSettings2 for 2014/09 and ClientSettings3
        /// for 2015/11.
        /// </summary>
        [DataMember]
        public ClientSettings ClientSettings { get; set; }

        public IClientSettings GetClientSettings()
        {
            return ClientSettings;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
    public class DataEntrySettings2 : IDataEntrySettings
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ClientSettings2 ClientSettings { get; set; }

        public IClientSettings GetClientSettings()
        {
            return ClientSettings;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class DataEntrySettings3 : IDataEntrySettings
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ClientSettings3 ClientSettings { get; set; }

        public IClientSettings GetClientSettings()
        {
            return ClientSettings;
        }
    }

    /// <summary>
    /// Each list type fixes its element type to one version, so a list of 2013/03 settings cannot
    /// hold a 2014/09 or 2015/11 entry.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ArrayOfDataEntrySettings : List<DataEntrySettings>
    {
    }

    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2014/09")]
    public class ArrayOfDataEntrySettings2 : List<DataEntrySettings2>
    {
    }

    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class ArrayOfDataEntrySettings3 : List<DataEntrySettings3>
    {
    }
}
