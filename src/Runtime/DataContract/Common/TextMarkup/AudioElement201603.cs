using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents an element displaying an audio control.
    /// </summary>
    [DataContract(Namespace = ConstantsCommon.Namespace201603)]
    public class AudioElement201603 : RunElement201603, IAudioElement, IHasUri, IHasOpacity, IHasStretch
    {
        /// <summary>
        /// Gets or sets the Source.
        /// </summary>
        /// <value>The Source.</value>
        [DataMember]
        public string Source
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        [DataMember]
        public string Width
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        [DataMember]
        public string Height
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Kind id for this element.
        /// </summary>
        /// <value>The Kind.</value>
        public override ElementKind201603 Kind
        {
            get
            {
                // Kind has no DataMember and no setter, so it is never serialized. The receiver
                // works out the kind again from the concrete type, which in turn is resolved from
                // the contract namespace 201603 and the type name.
                return ElementKind201603.AudioControl;
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the audio control (0-1).
        /// </summary>
        /// <value>The opacity.</value>
        [DataMember]
        public double Opacity
        {
            // Nothing here checks that the value stays within 0 to 1. An element whose member is
            // missing from the data gets the double default of zero, which reads as fully
            // transparent.
            get; set;
        }

        /// <summary>
        /// Gets or sets the stretch.
        /// </summary>
        /// <value>The stretch.</value>
        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Stretch Stretch { get; set; }

        /// <summary>
        /// Gets or sets the URI.
        /// </summary>
        /// <value>The URI.</value>
        [DataMember]
        public string Uri
        {
            get; set;
        }
    }
}
