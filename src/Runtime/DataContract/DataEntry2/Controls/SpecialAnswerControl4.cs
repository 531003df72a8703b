namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    #region Special answer controls
    /// <summary>
    /// Base class for all special answer controls
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
    [KnownType(typeof(SpecialAnswerButton4))]
    [KnownType(typeof(SpecialAnswerCheckBox4))]
    [KnownType(typeof(SpecialAnswerRadioButton4))]
    public abstract class SpecialAnswerControl4 : BaseControl4, ISpecialAnswerControlExplicit, IHasAutoEnter
    {
        /// <summary>
        /// Gets or sets SpecialAnswerReferences 
        /// </summary>
        [DataMember]
        public SpecialAnswerReference Reference { get; set; }

        /// <summary>
        /// Gets or sets AutoEnter
        /// </summary>
        [DataMember]
        public bool AutoEnter { get; set; }
    }
    #endregion
}
