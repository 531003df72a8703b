/*
 * Tests the alien proxy cache. The first test hosts a calculator service over basic http, compiles
 * a client proxy for it from source into the file name AlienProxyHelper derives from the address
 * and a survey's metadata file, and calls Add by name through the cache's provider. The second
 * test unloads a proxy and expects its calls to fail with AppDomainUnloadedException and the cache
 * to hand out a different proxy for the same address.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.ServiceModel;
using Microsoft.CSharp;
using PritaNor.Blaise.Alien.Caching;
using PritaNor.Blaise.Alien.Shared;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// Name and Namespace match those of the compiled ICalculator, so the proxy's messages reach
    /// this service although the interfaces have different names.
    /// </summary>
    [ServiceContract(Name = "Calculator", Namespace = "http://alien.test/")]
    public interface IAlienCalculator
    {
        [OperationContract]
        int Add(int a, int b);
    }

    public class AlienCalculator : IAlienCalculator
    {
        public int Add(int a, int b) { return a + b; }
    }

    public class Part021_AlienTests
    {
        const string ProxySource = @"
using System.ServiceModel;
using System.ServiceModel.Channels;
[ServiceContract(Name = ""Calculator"", Namespace = ""http://alien.test/"")]
public interface ICalculator { [OperationContract] int Add(int a, int b); }
public class CalculatorClient : ClientBase<ICalculator>, ICalculator
{
    public CalculatorClient(Binding binding, EndpointAddress address) : base(binding, address) { }
    public int Add(int a, int b) { return Channel.Add(a, b); }
}";

        [Fact]
        public void CallsAMethodOfTheAlienServiceThroughItsProxyAssembly()
        {
            string address = "http://localhost:" + TestPorts.Free() + "/alien/Calculator";
            using (var host = new ServiceHost(typeof(AlienCalculator)))
            {
                host.AddServiceEndpoint(typeof(IAlienCalculator), new BasicHttpBinding(), address);
                host.Open();

                string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(folder);
                string metaFile = Path.Combine(folder, "survey.bmix");
                // The proxy file name is derived from the service address and the metadata file,
                // which is how the cache finds the compiled assembly.
                string proxyFile = Path.Combine(folder, AlienProxyHelper.GetLocalProxyFileName(address, "survey.bmix"));
                // Compiles straight into proxyFile, so the assembly is on disk before the cache is
                // asked for a proxy.
                var options = new CompilerParameters(new[] { "System.dll", "System.ServiceModel.dll" }, proxyFile);
                CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options, ProxySource);
                Assert.False(compiled.Errors.HasErrors);

                // metaFile is never created here; the test only passes its path.
                IWcfServiceClientProxy proxy = CacheContext.CreateProvider(metaFile).GetServiceClientProxy(address);
                Assert.Equal(proxyFile, proxy.ProxyFileName);
                // CallMethod takes the operation, the contract name and namespace, and the
                // arguments; AlienCalculator returns 2 + 3 = 5.
                Assert.Equal(5, proxy.CallMethod("Add", "Calculator", "http://alien.test/", new object[] { 2, 3 }));
                // A second lookup by the same address and metadata file must return the cached
                // proxy, not a new one.
                Assert.Same(proxy, CacheContext.AlienProxyCache.GetServiceClientProxy(address, metaFile));
                Assert.Equal(AlienProxyHelper.ReplaceUnwantedFileChars(address), AlienProxyHelper.ExtractAddressPart(proxyFile, metaFile));
            }
        }

        [Fact]
        public void UnloadingAProxyUnloadsTheDomainItsCallsRunIn()
        {
            // The random folder is not created by the test.
            string metaFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "survey.bmix");
            string address = "http://localhost:" + TestPorts.Free() + "/alien/Unloaded";
            IWcfServiceClientProxy proxy = CacheContext.CreateProvider(metaFile).GetServiceClientProxy(address);

            // Once the proxy is unloaded, its calls throw, and the next lookup for the same
            // address yields a different proxy.
            CacheContext.AlienProxyCache.UnloadProxy(proxy.ProxyFileName, metaFile);
            Assert.Throws<AppDomainUnloadedException>(() => proxy.CallMethod("Add", "Calculator", "http://alien.test/", new object[] { 2, 3 }));
            Assert.NotSame(proxy, CacheContext.AlienProxyCache.GetServiceClientProxy(address, metaFile));
        }
    }
}
