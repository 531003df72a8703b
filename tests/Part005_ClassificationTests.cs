/*
 * Sends a classification item with one child through the WCF-style serializer pair. It checks the
 * root element's namespace and that the nested item survives.
 */
using PritaNor.Blaise.Runtime.DataContract.Classification;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part005_ClassificationTests
    {
        [Fact]
        public void ClassificationItem_CarriesItsSubtree()
        {
            var sent = new ClassificationItem { Code = "1", Header = "Root", Items = new[] { new ClassificationItem { Code = "11", Header = "Leaf" } } };

            var got = ContractWire.RoundTrip(sent, out var xml);

            Assert.Equal("http://www.blaise.com/classification/2013/03", xml.Name.NamespaceName);
            Assert.Equal("Leaf", got.Items[0].Header);
        }
    }
}
