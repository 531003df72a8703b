namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    /// <summary>
    /// XML namespaces of the CATI contracts, one per version; the same URIs as the literal CATI responses beside them.
    /// </summary>
    public static class Constants
    {
        public const string CatiNamespace = "http://www.survey.example/cati/2015/11";
        public const string CatiNamespaceVersion3 = "http://www.survey.example/cati/2016/03";
        public const string CatiNamespaceVersion4 = "http://www.survey.example/cati/2016/06";
    }
}
