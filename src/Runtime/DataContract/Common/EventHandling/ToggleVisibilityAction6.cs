using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents an action to be performed on a survey.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201506)]
    public class ToggleVisibilityAction6 : Action6, IToggleVisibilityAction, IHasInvisibleValue
    {
        /// <summary>
        /// Gets the kind of action.
        /// </summary>
        /// <value>The kind of action.</value>
        public override ActionKind6 Kind
        {
            get
            {
                // Kind is derived from the class and is not serialized. If InvisibleValue is
                // missing from the data, it takes the enum's default member.
                return ActionKind6.ToggleVisibility;
            }
        }

        /// <summary>
        /// Gets or sets the name of the open page control which is the root container holding the control to be toggled.
        /// </summary>
        /// <value>The name of the open page control.</value>
        [DataMember]
        public string RootID { get; set; }

        /// <summary>
        /// Gets or sets the name of the control to be toggled.
        /// </summary>
        /// <value>The identifier of the control.</value>
        [DataMember]
        public string ControlID { get; set; }

        /// <summary>
        /// Gets or sets the visibility you want to apply when hiding the control.
        /// </summary>
        /// <value>The invisible value.</value>
        [DataMember]
        public Visibility InvisibleValue { get; set; }
    }
}
