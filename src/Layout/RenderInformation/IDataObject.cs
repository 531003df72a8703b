namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A data object is an abstract concept to point out that
    /// either a field or a category needs to be rendered.
    /// </summary>
    public interface IDataObject
    {
        /// <summary>
        /// Kind lets a renderer dispatch without checking types.
        /// </summary>
        DataKind Kind { get; }
    }
}
