/*
 * Sends a reporting info holding only Data through the serializer pair. It checks the record
 * count, the dictionary of status counts, and that Session, never set, comes back null.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Administer.DataContract.Reporting;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part011_ReportingTests
    {
        [Fact]
        public void ReportingInfo_CarriesStatusCounts()
        {
            var sent = new ReportingInfo { Data = new DataInfo { RecordCount = 3, StatusCount = new Dictionary<string, int> { { "Completed", 2 } } } };

            var got = ContractWire.RoundTrip(sent, out _);

            Assert.Equal(3, got.Data.RecordCount);
            Assert.Equal(2, got.Data.StatusCount["Completed"]);
            Assert.Null(got.Session);
        }
    }
}
