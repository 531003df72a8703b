/*
 * Round-trips data contracts through ContractWire. A lock sent under its base type must arrive in
 * the data namespace with its action type, key, lock id and form number. A query response must
 * keep both cell subtypes, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using Xunit;

namespace PritaNor.Blaise.Tests.DataContract
{
    public class Part151_DataContractsTests
    {
        [Fact]
        public void VoidResponseAction_SentAsItsBase_ArrivesAsTheLockWithItsKey()
        {
            // It is declared as the base action, so the lock subtype must be carried on the wire.
            VoidResponseAction201606 sent = new LockDataAction201606
            {
                State = new DataState { InstrumentId = Guid.NewGuid(), FormID = 7 },
                DataKey = new KeyValueKey { KeyValue = "1001", ActiveKeyName = "PRIMARY" },
                LockID = "lock1",
                LockTimeout = 10
            };

            var got = ContractWire.RoundTrip(sent, out var xml);

            Assert.Equal("http://www.blaise.com/data/2016/06", xml.Name.NamespaceName);
            Assert.Equal(ActionType2.LockData, got.ActionType);
            // The lock details are read through ILockDataAction, because the declared base type
            // does not expose DataKey or LockID.
            var lockAction = (ILockDataAction)got;
            // The key must come back as the concrete KeyValueKey, with its value unchanged.
            Assert.Equal("1001", Assert.IsType<KeyValueKey>(lockAction.DataKey).KeyValue);
            Assert.Equal("lock1", lockAction.LockID);
            // FormID is read through the base state, since 7 was sent inside DataState.
            Assert.Equal(7, got.State.FormID);
        }

        [Fact]
        public void QueryResponse2_RowsOfAnswerAndStreamCells_KeepTheirCells()
        {
            var sent = new QueryResponse2
            {
                Result = new ActionResult2 { Result = 0 },
                DataRows = new List<DataRow2>
                {
                    new DataRow2 { DataValues = new List<DataCell> { new DataValueCell(), new StreamValueCell { Value = new byte[] { 1, 2, 3 } } } }
                }
            };

            var got = ContractWire.RoundTrip(sent, out _);

            var cells = got.DataRows.Single().DataValues;
            // Kinds must come back in the order sent; the empty DataValueCell still reports its
            // own kind.
            Assert.Equal(new[] { DataCellKind.DataValueCell, DataCellKind.StreamValueCell }, cells.Select(c => c.Kind).ToArray());
            // The stream cell's bytes survive the round trip unchanged.
            Assert.Equal(new byte[] { 1, 2, 3 }, ((StreamValueCell)cells[1]).Value);
        }
    }
}
