/*
 * Dial request contract in the 2016/06 namespace that adds number, interviewer and extra-info
 * strings to whatever VoidResponseAction201606 serializes.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/06")]
    public class DialNumberAction201606 : VoidResponseAction201606, IDialNumberAction
    {
        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public string Interviewer { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }
    }
}
