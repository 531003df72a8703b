/*
 * Declares the response shapes that carry field data, checks and a compressed byte payload. One is
 * attributed as a data contract; the other is a plain class built on an abstract base holding
 * interview state and an action result.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    public class DataResponse : InterviewResponse
    {
        [DataMember]
        public FieldData[] DataFields { get; set; }

        [DataMember]
        public CheckData[] Checks { get; set; }

        [DataMember]
        public byte[] CompressedData { get; set; }
    }

    public abstract class InterviewResponse2 : IInterviewResponse2
    {
        public Common.State.InterviewState InterviewState { get; set; }
        public Common.ActionResult.ActionResult2 Result { get; set; }
    }

    /// <summary>
    /// Carries no data-contract attributes, so which members travel is left to whatever serializer
    /// handles it.
    /// </summary>
    public class DataResponse2 : InterviewResponse2
    {
        public FieldData[] DataFields { get; set; }
        public CheckData[] Checks { get; set; }
        public byte[] CompressedData { get; set; }
    }
}
