namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Provides information about (closed) answer options selection.
    /// </summary>
    public interface IAnswerOptionControl
    {
        /// <summary>
        /// Indicates this option is selected.
        /// </summary>
        bool IsSelected { get; }
    }
}
