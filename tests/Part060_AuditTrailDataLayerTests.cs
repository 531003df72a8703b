/*
 * Tests the audit-trail data layer directly through its ManagerFactory. Events and session key
 * values are stored either through a General Data Interface file with mapped table names or in an
 * AuditTrailData.db file. The tests check that a table mapping redirects the event table and that
 * a later key value replaces the earlier one. They also check that a SessionData table built by
 * hand is taken over with its rows when a factory opens the file. Finally, condition trees must
 * select and delete events of one instrument only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;
using Xunit;

namespace PritaNor.Blaise.Tests.AuditTrail
{
    public class Part060_AuditTrailDataLayerTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part060_AuditTrailDataLayerTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void GeneralDataInterfaceFileStoresEventsAndKeysInItsMappedTables()
        {
            string bsdi = Path.Combine(_dir, "audit.bsdi");
            // The .bsdi file describes a database named audit.db, and the default event table name
            // is mapped to Events2016. The interface is saved before the factory opens the file,
            // so the factory sees the mapping.
            var gdi = GeneralDataInterfaceFactory.CreateBlaiseGeneralDataInterface("audit.db", bsdi);
            gdi.TableMappings.Add(new TableMapping(AuditTrailDatabaseObjectsCreator.DefaultEventTableName, "Events2016"));
            GeneralDataInterfaceFactory.SaveToFile(gdi, bsdi);
            Guid instrument = Guid.NewGuid(), session = Guid.NewGuid();
            var start = DateTime.Today.AddHours(9);

            var factory = new ManagerFactory(bsdi, true);
            factory.EventInfoManager.Add(new[] { new EventInfo { InstrumentId = instrument, SessionId = session, TimeStamp = start, Content = "<StartSession/>" } });
            factory.SessionInfoManager.Add(new SessionInfo { InstrumentId = instrument, SessionId = session, KeyValue = "1001" });
            factory.SessionInfoManager.Add(new SessionInfo { InstrumentId = instrument, SessionId = session, KeyValue = "1002" });

            var stored = factory.EventInfoManager.GetSessionEvents(instrument, session).Single();
            Assert.Equal(start, stored.TimeStamp);
            Assert.Equal("<StartSession/>", stored.Content);
            // Two key values were added for one session and only the later "1002" comes back, so a
            // new key replaces the session's earlier one.
            Assert.Equal(new[] { "1002" }, factory.SessionInfoManager.GetKeyValues(instrument));
            var messages = new List<ValidationMessage>();
            // Validate compares the database objects with the mapped tables and adds any problems
            // to the list; true with an empty list means they match.
            Assert.True(new AuditTrailDatabaseObjectsCreator(gdi.TableMappings).Validate(gdi.ConnectionInfo, messages));
            Assert.Empty(messages);
        }

        [Fact]
        public void OldSessionDataTableIsRenamedWithItsRows()
        {
            string file = Path.Combine(_dir, "AuditTrailData.db");
            Guid instrument = Guid.NewGuid(), session = Guid.NewGuid();
            // The file is built by hand with a SessionData table and one row, with the ids in the
            // "B" braces format.
            using (var connection = new SQLiteConnection("data source=" + file))
            {
                var create = connection.CommandBuilder.CreateCreateTable();
                create.ObjectName = "SessionData";
                create.Columns.Add("SessionId", new ColumnDefinition(DataTypeEnum.GuidString, 40), false);
                create.Columns.Add("InstrumentId", new ColumnDefinition(DataTypeEnum.GuidString, 40), false);
                create.Columns.Add("KeyValue", new ColumnDefinition(DataTypeEnum.GuidString, 255), true);
                connection.ExecuteNonQuery(create, false);
                var insert = connection.CommandBuilder.CreateInsert();
                insert.TableName = "SessionData";
                insert.Values.Add("SessionId", new Constant(session.ToString("B")));
                insert.Values.Add("InstrumentId", new Constant(instrument.ToString("B")));
                insert.Values.Add("KeyValue", new Constant("7"));
                connection.ExecuteNonQuery(insert, false);
            }

            // Opening the factory takes over the old table: the session is still found under key
            // "7", and no events exist for the instrument.
            var factory = new ManagerFactory(file);

            Assert.Equal(new[] { session }, factory.SessionInfoManager.GetSessionIds(instrument, "7"));
            Assert.Empty(factory.EventInfoManager.GetSessionIds(instrument));
        }

        [Fact]
        public void TimeFiltersWithOrStayWithinTheirInstrument()
        {
            var factory = new ManagerFactory(Path.Combine(_dir, "AuditTrailData.db"));
            Guid instrument = Guid.NewGuid(), other = Guid.NewGuid(), session = Guid.NewGuid();
            var nine = DateTime.Today.AddHours(9);
            // The other instrument's event at nine shares the session id and time, so only the
            // instrument keeps it out of the results.
            factory.EventInfoManager.Add(new[]
            {
                new EventInfo { InstrumentId = instrument, SessionId = session, TimeStamp = nine, Content = "<A9/>" },
                new EventInfo { InstrumentId = instrument, SessionId = session, TimeStamp = nine.AddHours(2), Content = "<A11/>" },
                new EventInfo { InstrumentId = instrument, SessionId = session, TimeStamp = nine.AddHours(4), Content = "<A13/>" },
                new EventInfo { InstrumentId = other, SessionId = session, TimeStamp = nine, Content = "<B9/>" }
            });

            // (from 9:00 and before 10:00) or after 12:00
            var morningOrAfternoon = new OrCondition
            {
                FirstArgument = new AndCondition
                {
                    FirstArgument = new SimpleCondition { TimeStamp = nine, CompareOperator = CompareOperator.GreaterEqual },
                    SecondArgument = new SimpleCondition { TimeStamp = nine.AddHours(1), CompareOperator = CompareOperator.Less }
                },
                SecondArgument = new SimpleCondition { TimeStamp = nine.AddHours(3), CompareOperator = CompareOperator.Greater }
            };
            // The first branch keeps 9:00 and the second keeps 13:00, while 11:00 fits neither.
            // The results are sorted by length and then by text only so the order they come back
            // in does not matter.
            Assert.Equal(new[] { "<A9/>", "<A13/>" }, factory.EventInfoManager.GetSessionEvents(instrument, session, morningOrAfternoon).Select(e => e.Content).OrderBy(c => c.Length).ThenBy(c => c));

            // Deleting with the same condition leaves 11:00. The other instrument's 9:00 event
            // stays even though its time matches.
            factory.EventInfoManager.DeleteEvents(instrument, morningOrAfternoon);
            Assert.Equal(new[] { "<A11/>" }, factory.EventInfoManager.GetSessionEvents(instrument, session).Select(e => e.Content));
            Assert.Equal(new[] { "<B9/>" }, factory.EventInfoManager.GetSessionEvents(other, session).Select(e => e.Content));
        }
    }
}
