/*
 * Tests the session store logic: sessions are added by instrument and primary key value, and the
 * tests call the static Flush before reading the session data file through the data layer's
 * manager. One test follows a session through add, lookup by key, update and close. Another pages
 * sessions by key over entries still held by the logic and entries written straight into the file,
 * without removed ones. The last reaches the internal updater by reflection and shows that a
 * failing write during its Flush surfaces as an exception.
 */
using System;
using System.Linq;
using System.Reflection;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.BusinessLogic;
using PritaNor.Blaise.Tests.AuditTrail;
using Xunit;
using DataObjects = PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;

namespace PritaNor.Blaise.Tests.Session
{
    public class Part109_SessionLogicTests
    {
        [Fact]
        public void SessionIsCreatedContinuedAndClosedInTheSessionDataFile()
        {
            string instrument = Part058_AuditTrailLogicTests.Instrument().ToString();
            var logic = new SessionLogic();
            // AddSession returns the new session's id; the key value 1001 is what
            // GetInfoByKeyValue2 later finds it by.
            Guid id = logic.AddSession(instrument, "1001");

            var continued = logic.GetInfoByKeyValue2(instrument, "1001");
            continued.Content = new byte[] { 7 };
            continued.DataEntryState = "Page 3";
            // The content and entry state set on the returned info reach the store only through
            // Update.
            logic.Update(continued);
            logic.CloseSession(id, SessionStatus.Completed, instrument);
            // Flush runs before the file is read through the manager factory, so the file holds
            // the updated and closed session.
            SessionLogic.Flush();

            var stored = (DataObjects.SessionInfo3)logic.CreateManagerFactory().SessionInfoManager.GetById(id);
            // Status is stored as the text Completed, while GetInfoById2 gives it back as the enum
            // value.
            Assert.Equal(new object[] { "1001", "Page 3", "Completed" }, new object[] { stored.PrimaryKeyValue, stored.DataEntryState, stored.Status });
            Assert.Equal(new byte[] { 7 }, stored.Content);
            Assert.Equal(SessionStatus.Completed, logic.GetInfoById2(id, instrument).Status);
        }

        [Fact]
        public void SessionsArePagedByKeyOverCacheAndFileWithoutRemovedOnes()
        {
            string instrument = Part058_AuditTrailLogicTests.Instrument().ToString();
            var logic = new SessionLogic();
            // Keys 1 to 4 are added and key 2 is removed. After Flush, key 5 is written straight
            // into the file, so it exists only there.
            var ids = new[] { "1", "2", "3", "4" }.Select(key => logic.AddSession(instrument, key)).ToArray();
            logic.Remove(ids[1], instrument);
            SessionLogic.Flush();
            logic.CreateManagerFactory().SessionInfoManager.Add(new DataObjects.SessionInfo3 { InstrumentName = instrument, PrimaryKeyValue = "5", Creation = DateTime.Now, LastModification = DateTime.Now });

            // A null start key and page size 2 give the first two remaining keys, 1 and 3; the
            // removed key 2 is skipped.
            Assert.Equal(new[] { "1", "3" }, logic.GetSessions(instrument, null, 2).Select(s => s.PrimaryKeyValue));
            // Starting at key 3 with size 0 returns 3, 4 and 5, so the page includes key 5 from
            // the file.
            Assert.Equal(new[] { "3", "4", "5" }, logic.GetSessions(instrument, "3", 0).Select(s => s.PrimaryKeyValue));
        }

        [Fact]
        public void AFailedWriteOfBufferedSessionsIsReportedToTheFlushingCaller()
        {
            // The (internal) updater writes to a session data file that cannot be opened: a folder.
            var type = typeof(SessionLogic).Assembly.GetType("PritaNor.Blaise.Runtime.Session.BusinessLogic.DatabaseUpdater");
            // Activator needs the NonPublic flag to reach the internal constructor; its one
            // argument is the temp folder's path.
            object updater = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { System.IO.Path.GetTempPath() }, null);
            type.GetMethod("Add").Invoke(updater, new object[] { new DataObjects.SessionInfo3 { Id = Guid.NewGuid(), InstrumentName = "Census", PrimaryKeyValue = "1" } });

            // Invoke wraps whatever the method throws in TargetInvocationException, so the data
            // layer's DALException is checked as the inner exception.
            var error = Assert.Throws<TargetInvocationException>(() => type.GetMethod("Flush").Invoke(updater, null));
            Assert.IsType<PritaNor.Blaise.Data.DAL.DALException>(error.InnerException);
        }
    }
}
