using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("PritaNor.Blaise.Tests.NetTcpLast", "Tests")]

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// Runs the tests that host or call net.tcp services last: after Mono's net.tcp channels have
    /// run in a process, SQLite files opened later in it report "database file is locked".
    /// </summary>
    public class NetTcpLast : ITestCollectionOrderer
    {
        public const string Name = "NetTcp";

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.EndsWith(Name) ? 1 : 0);
        }
    }
}
