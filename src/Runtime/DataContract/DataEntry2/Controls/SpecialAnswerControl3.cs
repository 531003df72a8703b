namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    #region Special answer controls
    /// <summary>
    /// Base class for all special answer controls
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
    [KnownType(typeof(SpecialAnswerCheckBox3))]
    [KnownType(typeof(SpecialAnswerRadioButton3))]
    [KnownType(typeof(SpecialAnswerButton3))]
    public abstract class SpecialAnswerControl3 : BaseControl3, ISpecialAnswerControlExplicit
    {
        /// <summary>
        /// Gets or sets SpecialAnswerReferences 
        /// </summary>
        [DataMember]
        public SpecialAnswerReference Reference { get; set; }
    }
    #endregion
}
