namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

    #region Special answer controls
    /// <summary>
    /// Base class for all special answer controls
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    [KnownType(typeof(SpecialAnswerCheckBox201511))]
    [KnownType(typeof(SpecialAnswerButton201511))]
    [KnownType(typeof(SpecialAnswerRadioButton201511))]
    public abstract class SpecialAnswerControl201511 : BaseControl201511, ISpecialAnswerControlExplicit, IHasAutoEnter, IHasOnValueChanged201511, IHasGetOnValueChanged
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
         /// Gets or sets OnValueChanged.
        /// </summary>
        [DataMember]
        public ActionsEventHandler201511 OnValueChanged { get; set; }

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
