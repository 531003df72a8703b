namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Interface for objects which need access to a CategoryCode property.
    /// </summary>
    public interface IBindToCategory : IAnswerOptionControl
    {
        /// <summary>
        /// This is the code of the bound category.
        /// </summary>
        int CategoryCode { get; }
    }
}
