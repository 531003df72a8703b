/*
 * Holds the XML namespace URIs of the common contracts as constants, one per dated version, each
 * formed as the common base path followed by year and month.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common
{
    /// <summary>
    /// XML namespaces of the common contracts (event handling, text markup), one per version.
    /// </summary>
    public static class ConstantsCommon
    {
        /// <summary>
        /// These strings become part of the serialized XML names, so editing one makes messages
        /// unreadable to peers still using the old URI; the contract attributes in this document
        /// write the same URIs as literals, so they would not change with it.
        /// </summary>
        public const string Namespace201309 = "http://www.blaise.com/common/2013/09";
        public const string Namespace201312 = "http://www.blaise.com/common/2013/12";
        public const string Namespace201403 = "http://www.blaise.com/common/2014/03";
        public const string Namespace201406 = "http://www.blaise.com/common/2014/06";
        public const string Namespace201409 = "http://www.blaise.com/common/2014/09";
        public const string Namespace201412 = "http://www.blaise.com/common/2014/12";
        public const string Namespace201506 = "http://www.blaise.com/common/2015/06";
        public const string Namespace201511 = "http://www.blaise.com/common/2015/11";
        public const string Namespace201603 = "http://www.blaise.com/common/2016/03";
        public const string Namespace201606 = "http://www.blaise.com/common/2016/06";
    }
}
