using System.Linq;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Classification.ClientProxy;
using PritaNor.Blaise.Runtime.Classification.ClientProxy.Async;
using PritaNor.Blaise.Runtime.Classification.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part067_ClassificationClientProxyTests
    {
        /// <summary>
        /// A minimal classification service: one child per lookup, named after the code asked for.
        /// </summary>
        private class ClassificationService : IClassificationService
        {
            public ClassificationItem[] GetChildItems(ClassificationState state, string classificationTypeName, string parentCode, string fileName)
            {
                return new[] { new ClassificationItem { Code = parentCode + ".1", Header = state.InstrumentName } };
            }

            public ClassificationItem[] GetAncestorItems(ClassificationState state, string typeName, string code, string fileName)
            {
                return new[] { new ClassificationItem { Code = code.Split('.')[0] } };
            }
        }

        [Fact]
        public void Proxies_GetTheChildAndAncestorItemsFromTheService()
        {
            int port;
            using (ServiceHosting.Open<IClassificationService>(new ClassificationService(), ServiceNames.ClassificationAddress, out port))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var state = new ClassificationState { InstrumentName = "Survey1" };
                var proxy = new ClassificationServiceClientProxy("localhost", port, tokens);
                var asyncProxy = new ClassificationServiceClientProxyAsync(new BasicHttpBinding(),
                    new EndpointAddress(string.Format(ServiceNames.ClassificationAddress, "localhost", port)), tokens);
                var done = new ManualResetEvent(false);
                ClassificationItem[] ancestors = null;
                asyncProxy.GetAncestorItemsCompleted += (sender, e) => { ancestors = e.ClassificationItems.ToArray(); done.Set(); };

                asyncProxy.GetAncestorItemsAsync(state, "Occupation", "12.3", "occupations.bcix");
                ClassificationItem child = proxy.GetChildItems(state, "Occupation", "12", "occupations.bcix").Single();

                Assert.Equal("12.1", child.Code);
                Assert.Equal("Survey1", child.Header);
                Assert.True(done.WaitOne(10000));
                Assert.Equal("12", ancestors.Single().Code);
            }
        }
    }
}
