namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Interface to be implemented by component that can get the active group,
    /// allows the Juggler to be independent from TemplateRuleEngine.
    /// (maybe better: IProvideActiveSectionName)
    /// </summary>
    internal interface IProvideActiveGroupName
    {
        /// <summary>
        /// This returns the group that contains the given active field.
        /// </summary>
        string GetActiveGroupName(string activeFieldName);
    }
}
