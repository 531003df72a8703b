/*
 * Writes general data interface files (.bsdi) into a temporary folder for each test and reads them
 * back through GeneralDataInterfaceFactory. The tests check the data source kind, the data file
 * resolved beside the interface file, the application type and password protection. The first test
 * also opens a connection from the loaded info and creates a table, after which the database file
 * exists.
 */
using System;
using System.IO;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.GeneralDataInterface;
using Xunit;

namespace PritaNor.Blaise.Tests.Data.GeneralDataInterface
{
    public class Part027_GeneralDataInterfaceTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part027_GeneralDataInterfaceTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void InterfaceFileIsSavedLoadedAndConnectsToItsDatabaseBesideIt()
        {
            string bsdi = Path.Combine(_dir, "session.bsdi");
            GeneralDataInterfaceFactory.CreateBlaiseGeneralDataInterface("session.db", bsdi);

            var gdi = GeneralDataInterfaceFactory.LoadFromFile(bsdi);

            Assert.Equal(DataSourceTypeEnum.SQLiteFile, gdi.ConnectionInfo.DataSource);
            // The relative "session.db" given at creation comes back rooted in the folder of the
            // .bsdi file.
            Assert.Equal(Path.Combine(_dir, "session.db"), gdi.ConnectionInfo.GetRootedDataFile(null));
            // The table is created and the connection disposed before the test checks that the
            // database file exists.
            using (ConnectionBase conn = DataInterfaceBase.CreateConnection(gdi.ConnectionInfo))
            {
                var create = conn.CommandBuilder.CreateCreateTable();
                create.ObjectName = "Session";
                create.Columns.Add("Id", new ColumnDefinition(DataTypeEnum.Integer), false);
                conn.ExecuteNonQuery(create);
            }
            Assert.True(File.Exists(Path.Combine(_dir, "session.db")));
        }

        [Fact]
        public void DefaultInterfaceKeepsItsApplicationType()
        {
            string bsdi = Path.Combine(_dir, "audit.bsdi");
            GeneralDataInterfaceFactory.CreateDefault(ApplicationTypeEnum.AuditTrail, bsdi);

            Assert.Equal(ApplicationTypeEnum.AuditTrail, GeneralDataInterfaceFactory.LoadFromFile(bsdi).ApplicationType);
        }

        [Fact]
        public void PasswordProtectedConnectionInfoRefusesAWrongPassword()
        {
            string bsdi = Path.Combine(_dir, "cati.bsdi");
            var gdi = GeneralDataInterfaceFactory.CreateBlaiseGeneralDataInterface("cati.db", bsdi);
            // The password is set before saving, so the saved file then needs it to load; a wrong
            // password throws ArgumentException.
            gdi.ConnectionInfo.SetPassword("secret", null);
            GeneralDataInterfaceFactory.SaveToFile(gdi, bsdi);

            Assert.Throws<ArgumentException>(() => GeneralDataInterfaceFactory.LoadFromFile(bsdi, "wrong"));
            // With the right password the connection string holds only the data source, with a
            // lower-case key and a trailing semicolon.
            Assert.Equal("data source=cati.db;", GeneralDataInterfaceFactory.LoadFromFile(bsdi, "secret").ConnectionInfo.GetConnectionString("secret"));
        }
    }
}
