/*
 * Serializes an end-session event through its wrapper and reads it back. It checks that the reason
 * is written as an attribute and that the topic, reason and key survive.
 */
using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part009_ServerEventsTests
    {
        [Fact]
        public void EndSessionEvent_PublishedXml_ReadsBackWithTopicAndReason()
        {
            // The factory picks the event class from the kind, so the cast to EndSessionEvent must
            // hold.
            var sent = (EndSessionEvent)DataEntryEvent.Create(DataEntryEventKind.EndSession);
            sent.PrimaryKeyValue = "1001";
            sent.Reason = EndReason.Expired;

            string xml = new DataEntryEventWrapper { DataEntryEvent = sent }.GetDataEntryEventString(false);
            var got = (EndSessionEvent)DataEntryEventWrapper.DeserializeDataEntryEvent(xml);

            Assert.Contains("Reason=\"Expired\"", xml);
            Assert.Equal(EndReason.Expired, got.Reason);
            // TopicName is never set here, yet it must read EndSession after the round trip.
            Assert.Equal("EndSession", got.TopicName);
            Assert.Equal("1001", got.PrimaryKeyValue);
        }
    }
}
