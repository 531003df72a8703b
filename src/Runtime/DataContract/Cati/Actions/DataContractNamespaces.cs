namespace PritaNor.Blaise.Runtime.DataContract.Cati.Actions
{
    /// <summary>
    /// XML namespaces of the CATI actions, one per version; the same URIs as the literal actions and enums beside them.
    /// </summary>
    public static class DataContractNamespaces
    {
        public const string Cati = "http://www.contracts.example/cati/2015/11";
        public const string Cati201603 = "http://www.contracts.example/cati/2016/03";
        public const string Cati201606 = "http://www.contracts.example/cati/2016/06";
    }
}
