namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    #region Special answer controls
    /// <summary>
    /// Base class for all special answer controls
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
    [KnownType(typeof(SpecialAnswerButton))]
    [KnownType(typeof(SpecialAnswerCheckBox))]
    [KnownType(typeof(SpecialAnswerRadioButton))]
    public abstract class SpecialAnswerControl : BaseControl, ISpecialAnswerControlExplicit
    {
        /// <summary>
        /// Gets or sets SpecialAnswerReferences 
        /// </summary>
        [DataMember]
        public SpecialAnswerReference Reference { get; set; }
    }
    #endregion
}
