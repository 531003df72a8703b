/*
 * Gathers in one class the members that RulesState, DataState and InstrumentDefinitionState hold
 * separately, plus the current field, the custom page and the style. None of these types derive
 * from one another, so passing this state on to a narrower one means copying its members.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.State
{
    /// <summary>
    /// Where an interview stands: instrument, session, position and the chosen language, layout and style. Sent with every data-entry request and answered back.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class InterviewState
    {
        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string InstrumentName { get; set; }

        [DataMember]
        public string ServerPark { get; set; }

        [DataMember]
        public string LanguageName { get; set; }

        [DataMember]
        public string ParallelName { get; set; }

        [DataMember]
        public string RuleSessionId { get; set; }

        /// <summary>
        /// Defaults to Client, value 0, when never set.
        /// </summary>
        [DataMember]
        public SessionMode SessionMode { get; set; }

        /// <summary>
        /// Nullable, so a state can name no form at all, which is different from naming form 0.
        /// </summary>
        [DataMember]
        public int? FormID { get; set; }

        [DataMember]
        public string CurrentFieldName { get; set; }

        [DataMember]
        public string CustomPageName { get; set; }

        [DataMember]
        public string DataEntrySettingsName { get; set; }

        [DataMember]
        public string LayoutSetGroupName { get; set; }

        [DataMember]
        public string ActualLayoutSetName { get; set; }

        [DataMember]
        public string StyleName { get; set; }

        [DataMember]
        public bool IsCati { get; set; }

        [DataMember]
        public bool IsCawi { get; set; }
    }
}
