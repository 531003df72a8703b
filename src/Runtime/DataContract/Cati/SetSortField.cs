namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set a <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Query.SortField"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setsortfieldsettings.setfields")]
    public class SetSortField
    {
        /// <summary>
        /// The name of the field to sort on.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Whether the sorting is in descending order or ascending order,
        /// </summary>
        [DataMember]
        public int? SortOrder { get; set; }
    }
}
