/*
 * Locks a record under one lock id and reads it under another, checking that the data service
 * refuses the second caller with the record-locked code.
 */
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.Data.ServiceContract;
using Xunit;

namespace PritaNor.Blaise.Tests.Data
{
    public class Part074_DataBusinessLogicTests
    {
        [Fact]
        public void RecordLockedByOneLockIsNotReadByAnother()
        {
            var service = new DataService();
            var state = Part076_DataServiceTests.Survey("30,Ann,Oslo\n");
            var locked = service.ExecuteVoidResponseAction201606(new LockDataAction201606 { State = state, DataKey = new FormIDKey { FormID = 1 }, LockID = "A" });
            Assert.True(locked.Result.IsSucceeded, locked.Result.ErrorMessage);

            // The same record is read under a different LockID, so the read must fail with
            // RecordLocked. The code is compared as an int because Result holds the raw value.
            var read = service.ExecuteReadDataAction201606(new ReadDataAction201606 { State = state, DataKey = new FormIDKey { FormID = 1 }, LockID = "B" });
            Assert.Equal((int)ErrorCode.RecordLocked, read.Result.Result);
        }
    }
}
