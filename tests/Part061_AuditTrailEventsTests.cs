/*
 * Checks that audit-trail events survive a round trip through their string form. An event is
 * built, written with ToString and read back with
 * AuditTrailEventWrapper.DeserializeAuditTrailEvent, which returns the matching event class.
 * Start-session events carry client features, and leave-field events carry the answer's status and
 * either its value or its special answer.
 */
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.AuditTrail.Events;
using Xunit;

namespace PritaNor.Blaise.Tests.Runtime.AuditTrail.Events
{
    public class Part061_AuditTrailEventsTests
    {
        [Fact]
        public void StartSession_WrittenAndReadBack_KeepsTheClientFeatures()
        {
            var start = new StartSessionEvent { Language = "ENG", KeyValue = "1001" };
            start.SetClientFeatures(new ClientFeatures
            {
                Width = 800, Height = 1280, Device = Device.AndroidTablet, Browser = DeviceBrowser.None, Platform = DevicePlatform.Android
            });

            var read = (StartSessionEvent)AuditTrailEventWrapper.DeserializeAuditTrailEvent(start.ToString());

            Assert.Equal(EventKind.StartSession, read.Kind);
            Assert.Equal(1280, read.Height);
            // Device and platform come back as the names of their enum values, and a browser of
            // None comes back null.
            Assert.Equal("AndroidTablet", read.Device);
            Assert.Null(read.Browser);
            Assert.Equal("Android", read.Platform);
            Assert.Equal("1001", read.KeyValue);
        }

        [Theory]
        [InlineData("42", AnswerStatus.Response, "42", null)]
        [InlineData("DontKnow", AnswerStatus.SpecialAnswer, null, "DontKnow")]
        [InlineData("", AnswerStatus.Empty, null, null)]
        public void FieldEvent_WritesTheValueOrTheSpecialAnswer(string untyped, AnswerStatus status, string value, string specialAnswer)
        {
            var answer = new IntegerValue();
            // A number gives a response with its value. "DontKnow" gives a special answer of that
            // name and no value. Empty text gives the Empty status with neither.
            answer.Assign(untyped);
            var leave = new LeaveFieldEvent { FieldName = "Age" };
            leave.SetValue(answer);

            var read = (LeaveFieldEvent)AuditTrailEventWrapper.DeserializeAuditTrailEvent(leave.ToString());

            Assert.Equal(status, read.AnswerStatus);
            Assert.Equal(value, read.Value);
            Assert.Equal(specialAnswer, read.SpecialAnswer);
        }

        [Fact]
        public void Deserialize_UnknownEvent_GivesNull()
        {
            // Text that names no known event gives null, not an exception.
            Assert.Null(AuditTrailEventWrapper.DeserializeAuditTrailEvent("<x/>"));
        }
    }
}
