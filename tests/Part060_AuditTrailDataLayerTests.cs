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
            Assert.Equal(new[] { "1002" }, factory.SessionInfoManager.GetKeyValues(instrument));
            var messages = new List<ValidationMessage>();
            Assert.True(new AuditTrailDatabaseObjectsCreator(gdi.TableMappings).Validate(gdi.ConnectionInfo, messages));
            Assert.Empty(messages);
        }

        [Fact]
        public void OldSessionDataTableIsRenamedWithItsRows()
        {
            string file = Path.Combine(_dir, "AuditTrailData.db");
            Guid instrument = Guid.NewGuid(), session = Guid.NewGuid();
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

            var factory = new ManagerFactory(file);

            Assert.Equal(new[] { session }, factory.SessionInfoManager.GetSessionIds(instrument, "7"));
            Assert.Empty(factory.EventInfoManager.GetSessionIds(instrument));
        }
    }
}
