using System.Collections.Generic;
using Xunit;

namespace PritaNor.Blaise.Tests
{
    public class SortTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
