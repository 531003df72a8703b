/*
 * Holds each data-entry XML namespace URI as a const string, which an attribute argument such as a
 * DataContract namespace can reference. Where both name sets cover a version, they hold the
 * identical URI, so either name yields the same contract namespace.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
    /// <summary>
    /// XML namespaces of the data-entry pages and controls, one per version, under the two names the contracts use.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The 2013/03 and 2013/09 URIs have only Runtime names. Editing any character of a URI
        /// changes the namespace of every contract that uses it.
        /// </summary>
        public const string RuntimeNamespace201303 = "http://www.blaise.com/dataentry/2013/03";
        public const string RuntimeNamespace201309 = "http://www.blaise.com/dataentry/2013/09";
        public const string RuntimeNamespace201312 = "http://www.blaise.com/dataentry/2013/12";
        public const string RuntimeNamespace201403 = "http://www.blaise.com/dataentry/2014/03";
        public const string RuntimeNamespace201406 = "http://www.blaise.com/dataentry/2014/06";
        public const string RuntimeNamespace201409 = "http://www.blaise.com/dataentry/2014/09";
        public const string RuntimeNamespace201506 = "http://www.blaise.com/dataentry/2015/06";
        public const string RuntimeNamespace201511 = "http://www.blaise.com/dataentry/2015/11";
        /// <summary>
        /// The StringType contract writes this URI as a literal, so the two must stay equal.
        /// </summary>
        public const string RuntimeNamespace201603 = "http://www.blaise.com/dataentry/2016/03";
        public const string RuntimeNamespace201606 = "http://www.blaise.com/dataentry/2016/06";
        public const string NAMESPACE_DATA_ENTRY_2013_12 = "http://www.blaise.com/dataentry/2013/12";
        public const string NAMESPACE_DATA_ENTRY_2014_03 = "http://www.blaise.com/dataentry/2014/03";
        public const string NAMESPACE_DATA_ENTRY_2014_06 = "http://www.blaise.com/dataentry/2014/06";
        public const string NAMESPACE_DATA_ENTRY_2014_09 = "http://www.blaise.com/dataentry/2014/09";
        /// <summary>
        /// 2014/12 has only this name, with no Runtime counterpart. It matches the literal
        /// namespace on BaseControl7.
        /// </summary>
        public const string NAMESPACE_DATA_ENTRY_2014_12 = "http://www.blaise.com/dataentry/2014/12";
        public const string NAMESPACE_DATA_ENTRY_2015_06 = "http://www.blaise.com/dataentry/2015/06";
        public const string NAMESPACE_DATA_ENTRY_2015_11 = "http://www.blaise.com/dataentry/2015/11";
        public const string NAMESPACE_DATA_ENTRY_2016_03 = "http://www.blaise.com/dataentry/2016/03";
        public const string NAMESPACE_DATA_ENTRY_2016_06 = "http://www.blaise.com/dataentry/2016/06";
    }
}
