namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>Provides information about question refresh functionality.</summary>
    /// <remarks>This enum contains an ordering, where higher values also validate lower values.</remarks>
    public enum RefreshMode
    {
        /// <summary>
        /// Question comes after Page in this ordering.
        /// </summary>
        Page,
        Question,
        Manual,
        Editable,

        // The names Runtime.ClientLogic and Runtime.DataEntry.Shared.Controller use for the modes above
        PageRefresh = Page, NoPageRefresh = Question, OnDataChanged = Question
    }
}
