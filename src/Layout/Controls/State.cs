/*
 * Groups the names that describe a layout state as plain settable strings, with no validation or
 * logic.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Being internal, it is visible only inside this assembly; since nothing assigns defaults,
    /// every property reads null until it is set.
    /// </summary>
    internal class State
    {
        public string RuleSessionID
        {
            get;
            set;
        }

        public string DataEntrySettingsName
        {
            get;
            set;
        }

        public string ParallelName
        {
            get;
            set;
        }

        public string CurrentFieldName
        {
            get;
            set;
        }

        public string LanguageName
        {
            get;
            set;
        }

        public string ActualLayoutSetName
        {
            get;
            set;
        }

        public string LayoutSetGroupName
        {
            get;
            set;
        }
        public string ResourceSetName
        {
            get;
            set;
        }
    }
}
