namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Interface for objects which neds access to a SpecialAnswerName property.
    /// </summary>
    public interface IBindToSpecialAnswer: IAnswerOptionControl
    {
        /// <summary>
        /// This is the name of the bound special answer.
        /// </summary>
        string SpecialAnswerName { get; }
    }
}
