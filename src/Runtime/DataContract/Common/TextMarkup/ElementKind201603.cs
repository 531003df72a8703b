using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Represents the discriminator for all text markup elements.
    /// </summary>
    /// <remarks>
    /// The contract namespace is specific enough to pin-point which contract we're dealing with, but
    /// since this is a common enum that uses the same namespace in all versions, we make an exception
    /// and add the version number to the namespace as well.
    /// </remarks>
    [DataContract(Namespace="http://www.blaise.com/common/2016/03")]
    public enum ElementKind201603
    {
        /// <summary>
        /// The kind of a <see cref="TextElement201603"/>.
        /// </summary>
        [EnumMember] Text,

        /// <summary>
        /// The kind of a <see cref="TabElement201603"/>.
        /// </summary>
        [EnumMember] Tab,

        /// <summary>
        /// The kind of a <see cref="ImageElement201603"/>.
        /// </summary>
        [EnumMember] Image,

        /// <summary>
        /// The kind of a <see cref="HyperlinkElement201603"/>.
        /// </summary>
        [EnumMember] Hyperlink,

        /// <summary>
        /// The kind of a <see cref="EllipseElement201603"/>.
        /// </summary>
        [EnumMember] Ellipse,

        /// <summary>
        /// The kind of a <see cref="LineElement201603"/>.
        /// </summary>
        [EnumMember] Line,

        /// <summary>
        /// The kind of a <see cref="RectangleElement201603"/>.
        /// </summary>
        [EnumMember] Rectangle,

        /// <summary>
        /// The kind of a <see cref="ButtonElement"/>.
        /// </summary>
        [EnumMember] Button,

        /// <summary>
        /// The kind of a <see cref="AudioElement"/>.
        /// </summary>
        [EnumMember] AudioControl,

        /// <summary>
        /// The kind of a <see cref="VideoElement"/>.
        /// </summary>
        [EnumMember] VideoControl
    }
}
