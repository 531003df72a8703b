namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A category may be used to make an answer selection.
    /// </summary>
    public interface ICategory : IDataObject, IHasRoleTexts
    {
        /// <summary>
        /// This is the category code and name as the datamodel defines them.
        /// </summary>
        int Code { get; }
        string Name { get; }

        /// <summary>
        /// True if the category is selected as the answer. (CheckableCategory only)
        /// </summary>
        bool IsSelected { get; }
    }
}
