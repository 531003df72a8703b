using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// This interface describes the properties of a classification type in the BKP metadata model
    /// </summary>
    /// <remarks>Classification type, which implements the ITypeDefinition.</remarks>
    /// <summary>
    /// Interface for ClassificationTypes
    /// </summary>
    /// <remarks>
    /// An Interface for ClassificationTypes. Which have a (Dynamic or Fixed) Length,
    /// and a Collections of ClassificationItems (Which are of the ClassificationLevels' ItemDataTypes).
    /// </remarks>
    public interface IClassificationType : IValueType<string>, IHasSpecialAnswerSettingDefinitions
    {
        /// <summary>
        /// Gets the dynamic length (if any).
        /// </summary>
        /// <value>The dynamic length (null if fixed lenght).</value>
        int?                      DynamicLength     { get; }

        /// <summary>
        /// Gets the required depth of this ClassificationType.
        /// </summary>
        /// <value>The depth.</value>
        IClassificationDepth       RequiredDepth      { get; }

        /// <summary>
        /// Gets the collection of ClassificationLevels of this ClassificationType.
        /// </summary>
        /// <value>The items.</value>
        IClassificationLevelCollection   Levels           { get; }
        /// <summary>
        /// Gets the collection of (sub)ClassificationItems of this ClassificationType.
        /// </summary>
        /// <value>The collection of (sub)ClassificationItems.</value>
        IClassificationItemCollection   Items            { get; }

        /// <summary>
        /// Finds a (sub)ClassificationItem with the given Code.
        /// </summary>
        /// <remarks>
        /// Used by the Blaisevalidator, when checking the classificationvalue
        /// and -text.
        /// If no matching ClassificationItem is found, null is returned.
        /// </remarks>
        /// <param name="code">The Code of the needed ClassificationItem.</param>
        /// <returns>The found ClassificationItem or Null.</returns>
        IClassificationItem        GetItem               (string code);

        /// <summary>
        /// Gets the maximum length of the classification code
        /// </summary>
        /// <value>The length of the key.</value>
        int KeyLength { get; }
    }
}
