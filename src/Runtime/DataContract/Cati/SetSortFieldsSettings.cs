namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set a <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Query.SortFieldsCollection"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setsortfieldsettings")]
    public class SetSortFieldsSettings
    {
        /// <summary>
        /// Whether or not these sorting settings are active.
        /// </summary>
        [DataMember]
        public bool? Active { get; set; }

        /// <summary>
        /// A collection of sortfields.
        /// </summary>
        [DataMember]
        public List<SetSortField> Fields { get; set; }
    }
}
