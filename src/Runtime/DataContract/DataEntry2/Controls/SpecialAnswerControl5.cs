namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

    #region Special answer controls
    /// <summary>
    /// Base class for all special answer controls
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
    [KnownType(typeof(SpecialAnswerRadioButton4))]
    [KnownType(typeof(SpecialAnswerCheckBox4))]
    [KnownType(typeof(SpecialAnswerButton5))]
    public abstract class SpecialAnswerControl5 : BaseControl5, ISpecialAnswerControlExplicit, IHasAutoEnter, IHasOnValueChanged, IHasGetOnValueChanged
    {
        /// <summary>
        /// Gets or sets SpecialAnswerReference.
        /// </summary>
        [DataMember]
        public SpecialAnswerReference Reference { get; set; }

        /// <summary>
        /// Gets or sets AutoEnter.
        /// </summary>
        [DataMember]
        public bool AutoEnter { get; set; }

        /// <summary>
        ///  Gets or sets OnValueChanged.
        /// </summary>
        [DataMember]
        public ActionsEventHandler4 OnValueChanged { get; set; }

        #region IHasGetOnValueChanged interface
        /// <summary>
        /// Implemention of IHasGetOnValueChanged
        /// The result can be used to extend both value changed event handler lists in case of controls derived from an other one
        /// </summary>
        public IHasGetActions GetOnValueChanged()
        {
            // Returns null when no handler was stored, and callers must allow for that. Returning
            // the instance itself, not a copy, lets derived controls add to the same handler list
            // in place.
            return OnValueChanged;
        }
        #endregion
    }
    #endregion
}
