namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
    /// A MultiMode SpecialAnswer definition
    /// </summary>
    public interface IMultiModeSpecialAnswerDefinition : ISpecialAnswerDefinition
    {
        /// <summary>
        /// Returns the RoleTexts for the MultiMode SpecialAnswer Definition
        /// </summary>
        ISimpleModeRoleTextsCollection ModeRoleTexts { get; }
    }
}
