/*
 * Keeps the namespace URI of each data-entry version as the single const BlaiseNamespace, each
 * inside its own nested class named for that version, so callers write, for example,
 * Css.Blaise201303Css.BlaiseNamespace. All eleven versions are here, the same set NamespaceUri
 * holds as flat constants. Because each value is a const, it is copied into every assembly
 * compiled against it. A change here therefore reaches that code only after it is rebuilt, and it
 * leaves the equal strings in DataEntry, DataEntryXml and NamespaceUri unchanged.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// XML namespaces of the styled data-entry controls, one nested class per version.
    /// </summary>
    public static class Css
    {
        public static class Blaise201303Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2013/03";
        }

        public static class Blaise201309Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2013/09";
        }

        public static class Blaise201312Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2013/12";
        }

        public static class Blaise201403Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2014/03";
        }

        public static class Blaise201406Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2014/06";
        }

        public static class Blaise201409Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2014/09";
        }

        public static class Blaise201412Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2014/12";
        }

        public static class Blaise201506Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2015/06";
        }

        public static class Blaise201511Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2015/11";
        }

        public static class Blaise201603Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2016/03";
        }

        public static class Blaise201606Css
        {
            public const string BlaiseNamespace = "http://www.blaise.com/dataentry/2016/06";
        }
    }
}
