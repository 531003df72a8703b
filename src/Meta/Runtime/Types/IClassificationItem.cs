using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Defines the interface of a Classification Item
    /// </summary>
    public interface IClassificationItem
    {
        /// <summary>
        /// Gets the 'key' of the item.
        /// </summary>
        /// <value>The 'key' of the item.</value>
        string              Name             { get; }

        /// <summary>
        /// Gets the 'Fullname' of the item.
        /// </summary>
        /// <value>The 'Fullname' of the item.</value>
        string              FullName         { get; }

        /// <summary>
        /// Gets the LocalCode.
        /// </summary>
        /// <value>The LocalCode.</value>
        string              LocalCode        { get; }

        /// <summary>
        /// Gets the 'ClassifyString'.
        /// </summary>
        /// <value>The 'ClassifyString'.</value>
        string              Code             { get; }

        /// <summary>
        /// Gets the collection of text.
        /// </summary>
        /// <value>The collection of text.</value>
        ISimpleTextCollection     Texts            { get; }

        /// <summary>
        /// Gets the collection of (sub)items.
        /// </summary>
        /// <value>Collection of (sub)items.</value>
        IClassificationItemCollection Items        { get; }

        /// <summary>
        /// Determines if this Classificationitem has the required depth.
        /// </summary>
        /// <value>true if the Classificationitem has the required depth;otherwise, false.</value>
        bool     	        HasRequiredDepth { get; }
    }
}
