/*
 * Checks that the classification service answers both of its client proxies over HTTP. The
 * TOccupation classification of a deployed instrument is served on a free port. The async proxy
 * asks for the ancestors of 12.1 while the sync proxy asks for the children of 12, and each answer
 * must name the other code.
 */
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Classification.ClientProxy;
using PritaNor.Blaise.Runtime.Classification.ClientProxy.Async;
using PritaNor.Blaise.Runtime.Classification.IServiceContract;
using PritaNor.Blaise.Runtime.Classification.ServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part067_ClassificationClientProxyTests
    {
        [Fact]
        public void Proxies_GetTheChildAndAncestorItemsFromTheService()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString());
            System.IO.Directory.CreateDirectory(folder);
            byte[] preparedMeta;
            // Deploys an instrument with a classification into the temp folder and returns its id;
            // the prepared meta is not used here.
            System.Guid id = Part100_InstrumentDefinitionServiceTests.DeployInstrument(folder, out preparedMeta);
            int port;
            using (ServiceHosting.Open<IClassificationService>(new ClassificationService(), ServiceNames.ClassificationAddress, out port))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var state = new ClassificationState { InstrumentId = id, InstrumentName = "Survey", LanguageName = "ENG" };
                var proxy = new ClassificationServiceClientProxy("localhost", port, tokens);
                var asyncProxy = new ClassificationServiceClientProxyAsync(new BasicHttpBinding(),
                    new EndpointAddress(string.Format(ServiceNames.ClassificationAddress, "localhost", port)), tokens);
                // The completed handler may run on another thread, so the test waits on this event
                // before reading ancestors.
                var done = new ManualResetEvent(false);
                ClassificationItem[] ancestors = null;
                asyncProxy.GetAncestorItemsCompleted += (sender, e) => { ancestors = e.ClassificationItems.ToArray(); done.Set(); };

                // Started first, so the async request is in flight while the sync call runs.
                asyncProxy.GetAncestorItemsAsync(state, "TOccupation", "12.1", null);
                ClassificationItem child = proxy.GetChildItems(state, "TOccupation", "12", null).Single();

                Assert.Equal("12.1", child.Code);
                Assert.Equal("Teacher", child.Header);
                // Allows up to ten seconds for the async answer.
                Assert.True(done.WaitOne(10000));
                Assert.Equal("12", ancestors.Single().Code);
            }
            System.IO.Directory.Delete(folder, true);
        }
    }
}
