using System;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ClientProxy;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part006_InstrumentDefinitionClientProxyTests
    {
        [Fact]
        public void SuperProxy_GetsTheStreamedPagesOfTheInstrument()
        {
            var service = ServiceStub.For<IInstrumentDefinitionService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetStreamedInterviewPage", args => new StreamedInterviewPage { Page = Encoding.UTF8.GetBytes(((InstrumentDefinitionState)args[0]).InstrumentName + ":" + args[1]) } },
                { "GetStreamedErrorPage", args => Encoding.UTF8.GetBytes("error:" + args[1]) }
            });
            int port;
            using (ServiceHosting.Open<IInstrumentDefinitionService>(service, ServiceNames.InstrumentDefinitionAddress, out port))
            {
                var proxy = new InstrumentDefinitionServiceClientSuperProxy("http", "localhost", port, new BlaiseTokens(string.Empty, string.Empty));
                var state = new InstrumentDefinitionState { InstrumentName = "Survey1" };

                StreamedInterviewPage page = proxy.GetStreamedInterviewPage(state, "Age");
                byte[] errorPage = proxy.GetStreamedErrorPage(state, "RangeError");

                Assert.Equal("Survey1:Age", Encoding.UTF8.GetString(page.Page));
                Assert.Equal("error:RangeError", Encoding.UTF8.GetString(errorPage));
            }
        }
    }
}
