namespace PritaNor.Blaise.Layout.RenderInformation.TextDefinitions
{
    /// <summary>
    /// Specifies that the actual object IHasModeRoleTextsDefinitions.
    /// </summary>
    public interface IHasModeRoleTextsDefinitions
    {
        /// <summary>
        /// These are the role texts grouped by mode.
        /// </summary>
        ModeRoleTextsDefinitionCollection ModeRoleTexts
        {
            get;
        }
    }
}
