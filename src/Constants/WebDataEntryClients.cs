/*
 * Lists the kinds of web data entry client.
 */
namespace PritaNor.Blaise.Constants
{
    public static class WebDataEntryClients
    {
        public enum WebDataEntryClient
        {
            /// <summary>
            /// Only AspForms has an explicit value; None, Mvc and MvcDebug follow as 1, 2 and 3, so
            /// the enum's default value is AspForms, not None.
            /// </summary>
            AspForms = 0,
            None,
            Mvc,
            MvcDebug,
        }
    }
}
