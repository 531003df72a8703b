namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Interface for ClassificationLevels
    /// </summary>
    /// <remarks>
    /// An Interface for ClassificationLevels. Which have a DataType, a Length 
    /// (Fixed of Dynamic), and the Character Separating this Classificationlevel 
    /// from the Preceeding Classificationlevel (if any).
    /// </remarks>
    public interface IClassificationLevel
    {
        /// <summary>
        /// Gets the name of this ClassificationLevel (Which must be Unique).
        /// </summary>
        /// <value>Name of this ClassificationLevel</value>
        string                    Name            { get; }
        /// <summary>
        /// Gets the separator character of this ClassificationLevel.
        /// </summary>
        /// <value>The separator character of this ClassificationLevel (if any).</value>
        char?                     Separator       { get; }
        /// <summary>
        /// Gets the type of the classification itemdata.
        /// </summary>
        /// <value>The type of the classification itemdata.</value>
        ClassificationItemDataType DataType       { get; }

        /// <summary>
        /// Gets the fixed length.
        /// </summary>
        /// <value>The fixed length (if any).</value>
        int?                      FixedLength     { get; }
    }
}
