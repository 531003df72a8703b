namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.SurveyConfiguration.GeneralParameters"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setgeneralparameters")]
    public class SetGeneralParameters
    {
        /// <summary>
        /// The description of this survey.
        /// </summary>
        [DataMember]
        public string SurveyDescription { get; set; }
    }
}
