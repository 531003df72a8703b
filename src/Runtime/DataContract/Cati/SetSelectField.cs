namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set a <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Query.SelectField"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setselectfieldsettings.setfields")]
    public class SetSelectField
    {
        /// <summary>
        /// The function applied to the field during selection.
        /// </summary>
        [DataMember]
        public int? Func { get; set; }

        /// <summary>
        /// Whether to exclude cases where a query field has the same value as another case that has been verified.
        /// </summary>
        [DataMember]
        public bool? Include { get; set; }

        /// <summary>
        /// The name of the field to which this select field applies.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The SQL type of the query field.
        /// </summary>
        [DataMember]
        public int? Type { get; set; }

        /// <summary>
        /// The values to include.
        /// </summary>
        [DataMember]
        public string Values { get; set; }
    }
}
