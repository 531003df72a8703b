/*
 * Holds one const URI per data-entry version, equal to the values in DataEntryXml. Css and
 * NamespaceUri also carry a 201406 entry, which has no constant here. Each const is copied into
 * the assemblies that compile against it.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// XML namespaces of the data-entry controls, one per version.
    /// </summary>
    public static class DataEntry
    {
        public const string DataNamespace201303 = "http://www.blaise.com/dataentry/2013/03";
        public const string DataNamespace201309 = "http://www.blaise.com/dataentry/2013/09";
        public const string DataNamespace201312 = "http://www.blaise.com/dataentry/2013/12";
        public const string DataNamespace201403 = "http://www.blaise.com/dataentry/2014/03";
        public const string DataNamespace201409 = "http://www.blaise.com/dataentry/2014/09";
        public const string DataNamespace201412 = "http://www.blaise.com/dataentry/2014/12";
        public const string DataNamespace201506 = "http://www.blaise.com/dataentry/2015/06";
        /// <summary>
        /// The name must be used exactly as it stands; its URI follows the same form as its
        /// neighbours.
        /// </summary>
        public const string DataNamespace20151101 = "http://www.blaise.com/dataentry/2015/11";
        public const string DataNamespace201603 = "http://www.blaise.com/dataentry/2016/03";
        public const string DataNamespace201606 = "http://www.blaise.com/dataentry/2016/06";
    }
}
