namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// XML namespaces of the event-handling contracts; the same URIs as ConstantsCommon.
    /// </summary>
    public static class EventHandlingXmlNamespaces
    {
        public const string XmlNamespace_2014_12 = "http://www.blaise.com/common/2014/12";
    }
}
