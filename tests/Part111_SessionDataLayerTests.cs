/*
 * Tests the SQLite session store behind the session manager factory, and the validator that checks
 * the session table and its index. Each test instance works in its own temp folder, which Dispose
 * removes. A helper builds each session with a fresh id, instrument Census, a given key and a
 * given creation time. The tests therefore differ only in keys, dates and how sessions are
 * batched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Runtime.Session.DataLayer;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using Xunit;

namespace PritaNor.Blaise.Tests.Session
{
    public class Part111_SessionDataLayerTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part111_SessionDataLayerTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        static SessionInfo3 Session(string key, DateTime creation)
        {
            return new SessionInfo3 { Id = Guid.NewGuid(), InstrumentName = "Census", PrimaryKeyValue = key, Content = new byte[] { 1 },
                Creation = creation, LastModification = creation, DataEntryState = "Busy", Status = "Active" };
        }

        [Fact]
        public void SessionsAreStoredPagedByKeyAndClosed()
        {
            // A manager over a new database file; three sessions keyed 1001 to 1003 are added in
            // one batch.
            var manager = new ManagerFactory(Path.Combine(_dir, "RuntimeSessionData2.db")).SessionInfoManager;
            var first = Session("1001", DateTime.Today);
            manager.Add(new[] { first, Session("1002", DateTime.Today), Session("1003", DateTime.Today) });

            manager.UpdateStatus(new[] { new StatusInfo { Id = first.Id, Status = "Closed" } });

            Assert.Equal("Closed", ((SessionInfo3)manager.GetByKeyValue("Census", "1001")).Status);
            // Paging starts at key 1002 and takes two sessions, giving 1002 and 1003.
            Assert.Equal(new[] { "1002", "1003" }, manager.GetSessions("Census", "1002", 2).Select(s => s.PrimaryKeyValue));
            // Giving key 1001 to a new id returns the id of the session that already holds that
            // key.
            Assert.Equal(first.Id, manager.UpdateByKeyValue("Census", Guid.NewGuid(), "1001"));
        }

        [Fact]
        public void ASessionKeepsItsOwnKeyAndAFailedBatchIsReported()
        {
            var manager = new ManagerFactory(Path.Combine(_dir, "RuntimeSessionData2.db")).SessionInfoManager;
            var first = Session("1001", DateTime.Today);
            manager.Add(new[] { first });

            // When the session that already owns a key claims it again, the result is null.
            Assert.Null(manager.UpdateByKeyValue("Census", first.Id, "1001"));
            Assert.Equal(first.Id, manager.GetById(first.Id).Id);

            // A batch containing a second 1001 throws, and 1002 from the same batch is not stored
            // either, so the failing batch leaves no partial rows.
            Assert.ThrowsAny<Exception>(() => manager.Add(new[] { Session("1002", DateTime.Today), Session("1001", DateTime.Today) }));
            Assert.Equal(new[] { "1001" }, manager.GetAll("Census").Select(s => s.PrimaryKeyValue));
        }

        [Fact]
        public void ReopenedFileWithoutUniqueIndexKeepsTheNewestSessionOfAKey()
        {
            string file = Path.Combine(_dir, "RuntimeSessionData2.db");
            var manager = new ManagerFactory(file).SessionInfoManager;
            using (var connection = new SQLiteConnection("data source=" + file))
            using (var drop = connection.CreateCommand())
            {
                // Dropping the unique index lets two sessions with key 1001 be stored.
                drop.CommandText = "DROP INDEX ixu_session";
                connection.ExecuteNonQuery(drop, false);
            }
            var newest = Session("1001", DateTime.Today);
            manager.Add(new[] { Session("1001", DateTime.Today.AddDays(-1)), newest });

            // Opening the file again leaves only the newer of the two sessions for key 1001, the
            // one created today.
            var reopened = new ManagerFactory(file).SessionInfoManager;

            Assert.Equal(new[] { newest.Id }, reopened.GetAll("Census").Select(s => s.Id));
        }

        [Fact]
        public void ValidateFindsTheSessionTableWithItsColumnsAndIndex()
        {
            string bsdi = Path.Combine(_dir, "session.bsdi");
            var connectionInfo = GeneralDataInterfaceFactory.CreateBlaiseGeneralDataInterface("session.db", bsdi).ConnectionInfo;
            var creator = new SessionDatabaseObjectsCreator();
            var messages = new List<ValidationMessage>();

            // Before any objects are created, validation fails and reports the table and then the
            // index.
            Assert.False(creator.Validate(connectionInfo, messages));
            Assert.Equal(new[] { "Table", "Index" }, messages.Select(m => m.InvolvedItem.ToString()));

            messages.Clear();
            // After the objects are created, the same validation passes with no messages.
            creator.CreateDatabaseObjects(connectionInfo);
            Assert.True(creator.Validate(connectionInfo, messages));
            Assert.Empty(messages);
        }
    }
}
