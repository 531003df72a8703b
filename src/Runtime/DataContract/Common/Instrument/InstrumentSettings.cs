/*
 * Describes the choices an instrument offers a client in four serializable versions that share one
 * interface: each holds languages, layout set groups and data-entry settings, and the versions
 * differ only in namespace and in the collection types of the last two. Callers that hold the
 * interface read groups and settings through the Get methods, which return them as enumerables of
 * the shared element interfaces, so one code path serves every version.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Instrument
{
    /// <summary>
    /// What a client may choose from in an instrument: its languages, layout set groups and
    /// data-entry settings.
    /// </summary>
    public interface IInstrumentSettings
    {
        ArrayOfLanguage Languages { get; set; }
        /// <summary>
        /// Each class has a differently typed collection property of the same name, so the
        /// interface reads it through a method that widens it to the shared element interface.
        /// </summary>
        IEnumerable<ILayoutSetGroup> GetLayoutSetGroups();
        IEnumerable<IDataEntrySettings> GetDataEntrySettings();
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class InstrumentSettings : IInstrumentSettings
    {
        [DataMember]
        public ArrayOfLanguage Languages { get; set; }

        [DataMember]
        public ArrayOfLayoutSetGroup LayoutSetGroups { get; set; }

        [DataMember]
        public ArrayOfDataEntrySettings DataEntrySettings { get; set; }

        public IEnumerable<ILayoutSetGroup> GetLayoutSetGroups()
        {
            // Returns the member reference as it is, so callers see the same collection the
            // deserializer filled.
            return LayoutSetGroups;
        }

        public IEnumerable<IDataEntrySettings> GetDataEntrySettings()
        {
            return DataEntrySettings;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
    public class InstrumentSettings2 : IInstrumentSettings
    {
        [DataMember]
        public ArrayOfLanguage Languages { get; set; }

        [DataMember]
        public ArrayOfLayoutSetGroup LayoutSetGroups { get; set; }

        /// <summary>
        /// Uses the second data-entry settings collection; languages and layout set groups match
        /// InstrumentSettings.
        /// </summary>
        [DataMember]
        public ArrayOfDataEntrySettings2 DataEntrySettings { get; set; }

        public IEnumerable<ILayoutSetGroup> GetLayoutSetGroups()
        {
            return LayoutSetGroups;
        }

        public IEnumerable<IDataEntrySettings> GetDataEntrySettings()
        {
            return DataEntrySettings;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class InstrumentSettings3 : IInstrumentSettings
    {
        [DataMember]
        public ArrayOfLanguage Languages { get; set; }

        [DataMember]
        public ArrayOfLayoutSetGroup LayoutSetGroups { get; set; }

        /// <summary>
        /// The third data-entry settings collection, which InstrumentSettings201606 also uses.
        /// </summary>
        [DataMember]
        public ArrayOfDataEntrySettings3 DataEntrySettings { get; set; }

        public IEnumerable<ILayoutSetGroup> GetLayoutSetGroups()
        {
            return LayoutSetGroups;
        }

        public IEnumerable<IDataEntrySettings> GetDataEntrySettings()
        {
            return DataEntrySettings;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class InstrumentSettings201606 : IInstrumentSettings
    {
        [DataMember]
        public ArrayOfLanguage Languages { get; set; }

        /// <summary>
        /// The one change from InstrumentSettings3: layout set groups of the 2016/06 collection
        /// type.
        /// </summary>
        [DataMember]
        public ArrayOfLayoutSetGroup201606 LayoutSetGroups { get; set; }

        [DataMember]
        public ArrayOfDataEntrySettings3 DataEntrySettings { get; set; }

        public IEnumerable<ILayoutSetGroup> GetLayoutSetGroups()
        {
            return LayoutSetGroups;
        }

        public IEnumerable<IDataEntrySettings> GetDataEntrySettings()
        {
            return DataEntrySettings;
        }
    }
}
