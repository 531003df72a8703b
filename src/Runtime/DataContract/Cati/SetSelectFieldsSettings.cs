namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set a <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Query.SelectFieldsCollection"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setselectfieldsettings")]
    public class SetSelectFieldsSettings
    {
        /// <summary>
        /// Whether this query is active.
        /// </summary>
        [DataMember]
        public bool? Active { get; set; }

        /// <summary>
        /// Whether to continue searching for more sample cases after a sample case has been released.
        /// </summary>
        [DataMember]
        public bool? ApplyAfterDial { get; set; }

        /// <summary>
        /// Whether to apply the query during script-controlled auto-select.
        /// </summary>
        [DataMember]
        public bool? ApplyDuringAutoGet { get; set; }

        /// <summary>
        /// Whether to apply the query during know script-controlled select.
        /// </summary>
        [DataMember]
        public bool? ApplyDuringGet { get; set; }

        /// <summary>
        /// An extra free expression which can be used to define sample selection.
        /// </summary>
        [DataMember]
        public string SelectExpression { get; set; }

        /// <summary>
        /// A collection of select fields.
        /// </summary>
        [DataMember]
        public List<SetSelectField> Fields { get; set; }
    }
}
