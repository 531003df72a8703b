/*
 * Gives the text-markup contract namespaces as const strings, which can be used in DataContract
 * and CollectionDataContract attribute arguments where a computed value could not. There are
 * eleven versions, in date order from 2013/03 to 2016/06, each class named V followed by the year
 * and month in its URI.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// XML namespaces of the text-markup contracts, one nested class per version; the same URIs as
    /// the literal text-markup contracts beside them.
    /// </summary>
    public static class Version
    {
        public static class V2013_03
        {
            /// <summary>
            /// The same string that the 2013/03 contracts above write out literally, so editing one
            /// and not the other would put contracts meant to match into different XML namespaces.
            /// </summary>
            public const string Namespace = "http://www.blaise.com/common/2013/03";
        }

        public static class V2013_09
        {
            public const string Namespace = "http://www.blaise.com/common/2013/09";
        }

        public static class V2013_12
        {
            public const string Namespace = "http://www.blaise.com/common/2013/12";
        }

        public static class V2014_03
        {
            public const string Namespace = "http://www.blaise.com/common/2014/03";
        }

        public static class V2014_06
        {
            public const string Namespace = "http://www.blaise.com/common/2014/06";
        }

        public static class V2014_09
        {
            public const string Namespace = "http://www.blaise.com/common/2014/09";
        }

        public static class V2014_12
        {
            public const string Namespace = "http://www.blaise.com/common/2014/12";
        }

        public static class V2015_06
        {
            public const string Namespace = "http://www.blaise.com/common/2015/06";
        }

        public static class V2015_11
        {
            public const string Namespace = "http://www.blaise.com/common/2015/11";
        }

        public static class V2016_03
        {
            public const string Namespace = "http://www.blaise.com/common/2016/03";
        }

        public static class V2016_06
        {
            /// <summary>
            /// The newest version listed; it matches the namespace of LayoutSet201606 and
            /// LayoutSetGroup201606.
            /// </summary>
            public const string Namespace = "http://www.blaise.com/common/2016/06";
        }
    }
}
