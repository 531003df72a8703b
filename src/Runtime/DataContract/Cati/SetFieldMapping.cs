namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.SurveyTreatment.FieldMapping"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setfieldselection")]
    public class SetFieldMapping
    {
        /// <summary>
        /// The name of the field in the main call instrument datamodel.
        /// </summary>
        [DataMember]
        public string MainDatamodelFieldName { get; set; }

        /// <summary>
        /// The name of the field in the treatment instrument datamodel
        /// </summary>
        [DataMember]
        public string TreatmentDatamodelFieldName { get; set; }

        /// <summary>
        /// Whether or not to automatically show this field in the more dialog during the calling process for this sample case.
        /// </summary>
        [DataMember]
        public bool? AutoShow { get; set; }

        /// <summary>
        /// Whether or not the treatment instrument can save values that it received via this field back to the main call instrument.
        /// </summary>
        [DataMember]
        public bool? PassValueBack { get; set; }
    }
}
