/*
 * Holds one const URI per data-entry version, eleven in all, the same set as the nested classes of
 * Css, including Name201406, which DataEntry and DataEntryXml lack. Because these are consts,
 * callers keep the value they were compiled with until they are rebuilt.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// XML namespaces of the data-entry controls, one per version.
    /// </summary>
    public static class NamespaceUri
    {
        public const string Name201303 = "http://www.blaise.com/dataentry/2013/03";
        public const string Name201309 = "http://www.blaise.com/dataentry/2013/09";
        public const string Name201312 = "http://www.blaise.com/dataentry/2013/12";
        public const string Name201403 = "http://www.blaise.com/dataentry/2014/03";
        public const string Name201406 = "http://www.blaise.com/dataentry/2014/06";
        public const string Name201409 = "http://www.blaise.com/dataentry/2014/09";
        public const string Name201412 = "http://www.blaise.com/dataentry/2014/12";
        public const string Name201506 = "http://www.blaise.com/dataentry/2015/06";
        public const string Name201511 = "http://www.blaise.com/dataentry/2015/11";
        public const string Name201603 = "http://www.blaise.com/dataentry/2016/03";
        public const string Name201606 = "http://www.blaise.com/dataentry/2016/06";
    }
}
