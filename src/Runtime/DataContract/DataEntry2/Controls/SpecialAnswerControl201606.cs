namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;

    #region Special answer controls
    /// <summary>
    /// Base class for all special answer controls.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
    [KnownType(typeof(SpecialAnswerButton201603))]
    [KnownType(typeof(SpecialAnswerCheckBox201606))]
    [KnownType(typeof(SpecialAnswerRadioButton201606))]
    public abstract class SpecialAnswerControl201606 : BaseControl201606, ISpecialAnswerControl, IHasAutoEnter, IHasOnValueChanged201606, IHasGetOnValueChanged, IHasTabIndex
    {
        /// <summary>
        /// Gets or sets SpecialAnswerReference
        /// </summary>
        [DataMember]
        public SpecialAnswerReference Reference { get; set; }

        /// <summary>
        /// Gets or sets the AutoEnter.
        /// </summary>
        [DataMember]
        public bool AutoEnter { get; set; }

        /// <summary>
        /// Gets or sets the OnValueChanged.
        /// </summary>
        [DataMember]
        public ActionsEventHandler201606 OnValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the TabIndex.
        /// </summary>
        [DataMember]
        public int TabIndex { get; set; }

        #region IHasGetOnValueChanged interface
        /// <summary>
        /// Implemention of IHasGetOnValueChanged <br/>
        /// The result can be used to extend both value changed event handler lists in case of controls derived from an other one.
        /// </summary>
        /// <returns>A IHasGetActions.</returns>
        public IHasGetActions GetOnValueChanged()
        {
            // Returns null when no handler was stored, so callers must allow for that. Returning
            // the instance itself, not a copy, lets derived controls add to the same handler list
            // in place. Tab order is kept in its own TabIndex member.
            return OnValueChanged;
        }
        #endregion
    }
    #endregion
}
