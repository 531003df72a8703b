namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>Interface class of VariableText extension of VariableText (adds role of text).</summary>
    public interface IVariableText : IFillInfoCollection
    {
        /// <summary>Gets or sets role, e.g. QuestionText, HelpText, Title, etc.</summary>
        string Role { get; }
    }
}
