/*
 * Holds the stream-returning print action and the 201606 action that records a dialed number. Both
 * are property bags that DataContractSerializer serializes member by member.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    /// <summary>
    /// Abstract base whose KnownType entry lets a StreamResponseAction-typed member carry a
    /// PrintAction.
    /// </summary>
    [DataContract(Namespace = "http://www.survey.example/dataentry/2015/06")]
    [KnownType(typeof(PrintAction))]
    public abstract class StreamResponseAction : IBaseAction
    {
        [DataMember]
        public Common.State.InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }
    }

    /// <summary>
    /// Declares no ActionType member, so the concrete type alone identifies this action.
    /// </summary>
    [DataContract(Namespace = "http://www.survey.example/dataentry/2015/06")]
    public class PrintAction : StreamResponseAction, IPrintAction, IBaseAction
    {
        [DataMember]
        public string LayoutSetGroup { get; set; }

        [DataMember]
        public string LayoutSet { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string Style { get; set; }

        [DataMember]
        public string DataEntrySettings { get; set; }

        [DataMember]
        public PaperOrientation Orientation { get; set; }

        [DataMember]
        public PaperSize PaperSize { get; set; }

        /// <summary>
        /// The four Include flags are independent booleans, and none of them is checked against
        /// another here.
        /// </summary>
        [DataMember]
        public bool IncludeKeyParallel { get; set; }

        [DataMember]
        public bool IncludeMainParallel { get; set; }

        [DataMember]
        public bool IncludeParallels { get; set; }

        [DataMember]
        public bool IncludeCurrentParallel { get; set; }

        [DataMember]
        public PageRange PageRange { get; set; }

        [DataMember]
        public string CultureID { get; set; }

        /// <summary>
        /// OutputFileName and SuccessMessageKey are plain strings; if either is missing from a
        /// message it deserializes as null.
        /// </summary>
        [DataMember]
        public string OutputFileName { get; set; }

        [DataMember]
        public string SuccessMessageKey { get; set; }
    }

    /// <summary>
    /// Each of these properties carries a DataMember attribute, as does the class itself. Under
    /// DataContractSerializer they are serialized along with State from the base class.
    /// </summary>
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/06")]
    public class SetDialedNumberAction201606 : VoidResponseAction201606, ISetDialedNumberAction, IBaseAction
    {
        /// <summary>
        /// The VoidResponseAction201606 KnownType list names this class, so it can travel where
        /// that base is declared; State is inherited from that base.
        /// </summary>
        [DataMember]
        public int CallNumber { get; set; }
        [DataMember]
        public int DialNumber { get; set; }
        [DataMember]
        public string InstrumentId { get; set; }
        [DataMember]
        public string PrimaryKeyValue { get; set; }
        [DataMember]
        public string DialedNumber { get; set; }
    }
}
