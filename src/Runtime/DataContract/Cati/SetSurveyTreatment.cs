namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.SurveyTreatment.SurveyTreatment"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    public class SetSurveyTreatment
    {
        /// <summary>
        /// The id of the instrument belonging to this treatment.
        /// </summary>
        [DataMember]
        public Guid? InstrumentId { get; set; }

        /// <summary>
        /// The treatment of of the instrument.
        /// </summary>
        [DataMember]
        public string Treatment { get; set; }

        /// <summary>
        /// The name to be given to the session opened by this treatment. The default is the name of the instrument.
        /// If the contents of the session field of the form is not an empty string, it will overrule the value provided by this parameter.
        /// </summary>
        [DataMember]
        public string ParallelName { get; set; }

        /// <summary>
        /// Contains the field mappings.
        /// </summary>
        [DataMember]
        public List<SetFieldMapping> FieldMappings { get; set; }
    }
}
