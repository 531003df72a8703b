using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.Resource.ClientProxy;
using PritaNor.Blaise.Runtime.Resource.ClientProxy.Async;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Security;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime
{
    public class Part103_ResourceClientProxyTests
    {
        [Fact]
        public void Proxies_GetTheTextsAndTheVersionOfTheResourceService()
        {
            var service = ServiceStub.For<IResourceService>(new Dictionary<string, Func<object[], object>>
            {
                { "GetTexts", args => new TextResponse { Items = new Dictionary<string, TextResourceElement> { { "Welcome", new TextResourceElement { Name = "Welcome", Content = ((TextRequest)args[0]).LanguageId + ":Hello" } } } } },
                { "GetVersionResponse", args => new VersionResponse { CurrentVersion = new VersionInfo { Year = 2016, Month = 3 } } }
            });
            int port;
            using (ServiceHosting.Open<IResourceService>(service, ServiceNames.Resource2Address, out port))
            {
                var tokens = new BlaiseTokens(string.Empty, string.Empty);
                var proxy = new ResourceServiceClientProxy("localhost", port, tokens);
                var asyncProxy = new ResourceServiceClientProxyAsync(new BasicHttpBinding(),
                    new EndpointAddress(string.Format(ServiceNames.Resource2Address, "localhost", port)), tokens);
                var done = new ManualResetEvent(false);
                VersionResponse version = null;
                asyncProxy.GetVersionResponseCompleted += (sender, e) => { version = e.VersionResponse; done.Set(); };

                asyncProxy.GetVersionResponseAsync();
                TextResponse texts = proxy.GetTexts(new TextRequest { LanguageId = "ENG" });

                Assert.Equal("ENG:Hello", texts.Items["Welcome"].Content);
                Assert.True(done.WaitOne(10000));
                Assert.Equal(2016, version.CurrentVersion.Year);
            }
        }
    }
}
