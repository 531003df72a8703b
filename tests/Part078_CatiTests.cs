/*
 * Serializes a survey-completed action declared as its base response type. It then checks the
 * xsi:type namespace, the main instrument id, the kind and the completed survey read back.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part078_CatiTests
    {
        [Fact]
        public void SurveyCompletedAction201606_SentAsActionResponseAction_KeepsTheCompletedSurvey()
        {
            ActionResponseAction201606 sent = new SurveyCompletedAction201606
            {
                MainInstrumentId = Guid.NewGuid(),
                CompletedSurvey = new CatiCompletedSurvey201606 { MainPrimaryKeyValue = "1001", EndReason = EndReason.Expired, InterviewerName = "ann" }
            };

            var got = (SurveyCompletedAction201606)ContractWire.RoundTrip(sent, out var xml);

            // The xsi:type value has the form prefix:TypeName. The prefix before the colon is
            // resolved on the root element, so the type must be written in the Cati201606 contract
            // namespace.
            var type = xml.Attribute(System.Xml.Linq.XName.Get("type", "http://www.w3.org/2001/XMLSchema-instance")).Value.Split(':');
            Assert.Equal(DataContractNamespaces.Cati201606, xml.GetNamespaceOfPrefix(type[0]).NamespaceName);
            Assert.Equal(sent.MainInstrumentId, got.MainInstrumentId);
            Assert.Equal(ActionResponseActionKind.SurveyCompleted, got.Kind);
            Assert.Equal(EndReason.Expired, got.GetCompletedSurvey().EndReason);
            Assert.Equal("1001", got.CompletedSurvey.MainPrimaryKeyValue);
        }
    }
}
