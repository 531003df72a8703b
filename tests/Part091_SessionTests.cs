/*
 * Round-trips a session record and checks the root element's namespace, the id, the status and the
 * byte content.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Session;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part091_SessionTests
    {
        [Fact]
        public void SessionInfo2_TravelsWithStatusInItsOwnNamespace()
        {
            var sent = new SessionInfo2 { Id = Guid.NewGuid(), InstrumentName = "Survey", Content = new byte[] { 1, 2 }, Status = SessionStatus.Expired };

            var got = ContractWire.RoundTrip(sent, out var xml);

            // The root element must sit in this fixed session namespace. Assert.Equal on the byte
            // arrays below compares them element by element.
            Assert.Equal("http://www.survey-runtime.example/session/2015/06", xml.Name.NamespaceName);
            Assert.Equal(sent.Id, got.Id);
            Assert.Equal(SessionStatus.Expired, got.Status);
            Assert.Equal(sent.Content, got.Content);
        }
    }
}
