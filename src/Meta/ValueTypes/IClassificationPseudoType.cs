namespace PritaNor.Blaise.Meta.ValueTypes
{
    /// <summary>
    /// Provides access to properties of pseudo-types.
    /// </summary>
    /// <remarks>
    /// This is an extension to the Blaise Language and
    /// should be viewed as temporary.
    /// </remarks>
    public interface IClassificationPseudoType : IValueType<string>, IConvertibleValueType
    {
        /// <summary>
        /// Gets or sets the required depth of the type.
        /// </summary>
        ClassificationDepth RequiredDepth { get; set; }

        /// <summary>
        /// Gets or sets the type name of the pseudotype.
        /// </summary>
        string TypeName { get; set; }
        /// <summary>
        /// Gets or sets the library file name of the pseudo-type, kept alongside TypeName and
        /// RequiredDepth; nothing in these contracts constrains its format, so implementations
        /// decide how it is read.
        /// </summary>
        string LibraryFileName { get; set; }
    }
}
