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
    [DataContract(Namespace="http://www.blaise.com/common/2013/03")]
    public enum ElementKind
    {
        /// <summary>
        /// The kind of a <see cref="TextElement"/>.
        /// </summary>
        [EnumMember] Text,

        /// <summary>
        /// The kind of a <see cref="TabElement"/>.
        /// </summary>
        [EnumMember] Tab,

        /// <summary>
        /// The kind of a <see cref="ImageElement"/>.
        /// </summary>
        [EnumMember] Image
    }
}
