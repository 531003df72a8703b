namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Provides Culture information for server side resources.
    /// </summary>
    public enum CultureSource
    {
        /// <summary>
        /// Culture info comes from client request. 
        /// Used by browser clients.
        /// </summary>
        Client,
        /// <summary>
        /// Culture info is derived from datamodel attributes. 
        /// Used by device clients / CATIWeb.
        /// </summary>
        DatamodelLanguage,
    }
}
