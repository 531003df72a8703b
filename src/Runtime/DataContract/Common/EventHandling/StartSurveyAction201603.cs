using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents an action to start another survey.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201603)]
    public class StartSurveyAction201603 : Action201603, IStartSurveyAction
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>The kind.</value>
        public override ActionKind201603 Kind
        {
            get
            {
                // Kind is fixed by the class and is not serialized. The receiver learns that this
                // is a StartSurvey action only from the serialized type.
                return ActionKind201603.StartSurvey;
            }
        }

        /// <summary>
        /// Gets or sets the instrument name.
        /// </summary>
        /// <value>The instrument name.</value>
        [DataMember]
        public string InstrumentID
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the key value, represents the key of the survey starting.
        /// </summary>
        /// <value>The key value.</value>
        [DataMember]
        public string[] KeyValue
        {
            // The key of the survey being started is a string array, so it can hold a key with
            // several parts. It is null rather than empty when the data leaves it out.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the runtimeParameters.
        /// </summary>
        /// <value>The runtimeParameters.</value>
        [DataMember]
        public Dictionary<string, string> RuntimeParameters
        {
            // Dictionary keys must be unique, so duplicate keys in incoming data cause
            // deserialization to fail. The dictionary is null when the member is absent.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the dictionary of fields.
        /// </summary>
        /// <value>The dictionary of fields.</value>
        [DataMember]
        public Dictionary<string, string> Fields
        {
            get;
            set;
        }
    }
}
