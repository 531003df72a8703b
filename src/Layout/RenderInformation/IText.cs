namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Interface for render information (text) objects.
    /// </summary>
    public interface IText
    {
        /// <summary>
        /// This is a rendered text value.
        /// </summary>
        string Text { get; }
    }
}
