namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
    /// Investigation mode of a datamodel
    /// </summary>
    public interface IMode : IBaseMode
    {
        /// <summary>
        /// Role texts of the mode
        /// </summary>
        ISimpleRoleTextsCollection RoleTexts { get; }

        /// <summary>
        /// Checksum of the rules for this mode
        /// </summary>
        string RulesChecksum { get; }
    }
}
