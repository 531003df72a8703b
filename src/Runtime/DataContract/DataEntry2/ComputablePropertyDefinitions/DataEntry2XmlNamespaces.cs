namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
    /// <summary>
    /// XML namespaces of the data-entry contracts, one per version; the same URIs as the literal property values beside them.
    /// </summary>
    public static class DataEntry2XmlNamespaces
    {
        public const string XmlNamespace_2013_09 = "http://www.blaise.com/dataentry/2013/09";
        public const string XmlNamespace_2014_03 = "http://www.blaise.com/dataentry/2014/03";
        public const string XmlNamespace_2014_09 = "http://www.blaise.com/dataentry/2014/09";
        public const string XmlNamespace_2014_12 = "http://www.blaise.com/dataentry/2014/12";
        public const string XmlNamespace_2015_06 = "http://www.blaise.com/dataentry/2015/06";
        public const string XmlNamespace_2015_11 = "http://www.blaise.com/dataentry/2015/11";
        public const string XmlNamespace_2016_03 = "http://www.blaise.com/dataentry/2016/03";
        public const string XmlNamespace_2016_06 = "http://www.blaise.com/dataentry/2016/06";
    }
}
