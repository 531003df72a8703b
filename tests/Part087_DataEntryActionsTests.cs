/*
 * Round-trips data entry actions and checks that state, answers and per-action members come back.
 * Two tests declare the action by its base response type, so the reader must restore the concrete
 * type. The third test compares the namespace of versioned actions with a constant and with a
 * sibling of the same version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part087_DataEntryActionsTests
    {
        [Fact]
        public void SelectRecordAction201606_SentAsPageResponseAction_KeepsStateAndAnswers()
        {
            // One string field answer with Normal status; it is read back as the collection's
            // single entry.
            var answer = new FieldDataEx { BasicFieldDefinition = new BasicFieldDefinition("Name", FieldDefinitionType.String), Answer = new StringAnswerValue { Status = AnswerStatus.Normal, AnswerValue = new StringObjectValue { Value = "Ann" } } };
            // Declared as PageResponseAction201606, so the later cast checks that the concrete
            // type is restored.
            PageResponseAction201606 sent = new SelectRecordAction201606
            {
                FieldName = "Person",
                State = new InterviewState { InstrumentId = Guid.NewGuid(), SessionMode = SessionMode.ShortData, FormID = 12 },
                InterviewData = new InterviewData { Fields = new FieldDataExCollection { FieldData = new List<FieldDataEx> { answer } } }
            };

            var got = (SelectRecordAction201606)ContractWire.RoundTrip(sent, out _);

            // ActionType is not set in the initializer, so the SelectRecord value read back is the
            // one the type gives itself.
            Assert.Equal(ActionType3.SelectRecord, got.ActionType);
            Assert.Equal("Person", got.FieldName);
            Assert.Equal(sent.State.InstrumentId, got.State.InstrumentId);
            Assert.Equal(SessionMode.ShortData, got.State.SessionMode);
            Assert.Equal("Ann", ((StringAnswerValue)got.InterviewData.Fields.FieldData.Single().Answer).AnswerValue.Value);
        }

        [Fact]
        public void SetDialedNumberAction201606_SentAsVoidResponseAction_KeepsTheDial()
        {
            // Declared as the void response base; the five dial members are compared together as
            // one array.
            VoidResponseAction201606 sent = new SetDialedNumberAction201606
            {
                State = new InterviewState { InstrumentId = Guid.NewGuid() },
                CallNumber = 2, DialNumber = 3, InstrumentId = "Survey1", PrimaryKeyValue = "17", DialedNumber = "5551"
            };

            var got = (SetDialedNumberAction201606)ContractWire.RoundTrip(sent, out _);

            Assert.Equal(sent.State.InstrumentId, got.State.InstrumentId);
            // The object arrays compare boxed values element by element, so the ints must come
            // back as ints and the strings as strings.
            Assert.Equal(new object[] { 2, 3, "Survey1", "17", "5551" }, new object[] { got.CallNumber, got.DialNumber, got.InstrumentId, got.PrimaryKeyValue, got.DialedNumber });
        }

        [Fact]
        public void VersionedActions_TravelInTheirVersionsNamespace_AndKeepTheirMembers()
        {
            // DataKey holds a FormIDKey, and the cast below checks that this subtype survives the
            // trip.
            var load = ContractWire.RoundTrip(new LoadDataAction2 { State = new InterviewState { FormID = 7 }, LockID = "L1", DataKey = new FormIDKey { FormID = 12 }, DataFormat = DataFormat.Blaise }, out var loadXml);
            var group = ContractWire.RoundTrip(new SetLayoutSetGroupAction4 { LayoutSetGroupName = "Mobile" }, out var groupXml);
            // Only the written namespace is used, as the reference for the group action of the
            // same version.
            ContractWire.RoundTrip(new SetParallelAction4(), out var siblingXml);

            Assert.Equal(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.Constants.XmlNamespace2013September, loadXml.Name.NamespaceName);
            Assert.Equal(12, ((FormIDKey)load.DataKey).FormID);
            Assert.Equal(DataFormat.Blaise, load.DataFormat);
            Assert.Equal(7, load.State.FormID);
            Assert.Equal("L1", load.LockID);
            Assert.Equal(siblingXml.Name.NamespaceName, groupXml.Name.NamespaceName);
            Assert.Equal("Mobile", group.LayoutSetGroupName);
        }
    }
}
