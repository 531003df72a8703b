/*
 * One XML namespace string per version of the data-entry contract; classes such as LoadDataAction
 * and MultiPageAction name these in their DataContract attributes, so each version's classes
 * serialize, and are read back, only under their own namespace.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    /// <summary>
    /// XML namespaces of the data-entry actions, one per version; the same URIs as the literal actions beside them.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Used by the first LoadDataAction and MultiPageAction, whose ActionType is the old enum
        /// with an empty setter.
        /// </summary>
        public const string XmlNamespace2013March = "http://www.survey-runtime.example/dataentry/2013/03";
        public const string XmlNamespace2013September = "http://www.survey-runtime.example/dataentry/2013/09";
        public const string XmlNamespace2013December = "http://www.survey-runtime.example/dataentry/2013/12";
        public const string XmlNamespace2014March = "http://www.survey-runtime.example/dataentry/2014/03";
        public const string XmlNamespace2014September = "http://www.survey-runtime.example/dataentry/2014/09";
        public const string XmlNamespace2014December = "http://www.survey-runtime.example/dataentry/2014/12";
        public const string XmlNamespace2015June = "http://www.survey-runtime.example/dataentry/2015/06";
        /// <summary>
        /// From here the names use a numeric suffix instead of a month word; the URI pattern stays
        /// the same.
        /// </summary>
        public const string XmlNamespace201511 = "http://www.survey-runtime.example/dataentry/2015/11";
        public const string XmlNamespace201603 = "http://www.survey-runtime.example/dataentry/2016/03";
        public const string XmlNamespace201606 = "http://www.survey-runtime.example/dataentry/2016/06";
    }
}
