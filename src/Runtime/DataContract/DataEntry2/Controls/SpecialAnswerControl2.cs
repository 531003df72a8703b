namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    #region Special answer controls
    /// <summary>
    /// Base class for all special answer controls
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
    [KnownType(typeof(SpecialAnswerRadioButton2))]
    [KnownType(typeof(SpecialAnswerButton2))]
    [KnownType(typeof(SpecialAnswerCheckBox2))]
    public abstract class SpecialAnswerControl2 : BaseControl2, ISpecialAnswerControlExplicit
    {
        /// <summary>
        /// Gets or sets SpecialAnswerReferences 
        /// </summary>
        [DataMember]
        public SpecialAnswerReference Reference { get; set; }
    }
    #endregion
}
