/*
 * Stores and fetches deployment configuration records (parks, machines, roles, definitions,
 * settings, logical roots and servers) through the single ConnectionBase handed to the
 * constructor. Reads go through ConnectionHelper lookups, either unfiltered or filtered by
 * equality conditions joined with And. Writes build insert, update or delete commands from the
 * connection's CommandBuilder and run them with ExecuteNonQuery. Most inserts then read the row
 * back using the values just written, so the caller receives the stored record rather than its own
 * input. Dispose disposes the connection and clears the field, so every method depends on being
 * called before disposal.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects;
using PritaNor.Blaise.Data.DAL;
using Definition = PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects.Definition;
using Machine = PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects.Machine;
using Park = PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects.Park;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.ORM
{
    /// <summary>
    /// Table and column names are written as literals in each method, so renaming a column means
    /// editing the matching insert, update and lookup by hand.
    /// </summary>
    public class ServerManagerDatabase : IServerManagerDatabase, IDisposable
    {
        /// <summary>
        /// Owned by this instance once passed in: Dispose(true) disposes it and sets it to null,
        /// after which any member that reads it fails.
        /// </summary>
        private ConnectionBase Connection;

        public ServerManagerDatabase(ConnectionBase connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// Passes false, so the finalizer never touches Connection, which may already have been
        /// finalized by then; finalization therefore releases nothing here.
        /// </summary>
        ~ServerManagerDatabase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Builds a SELECT with COUNT on the given table and returns the scalar. tableName goes
        /// into the From list as given, so callers pass fixed table names, as the four wrappers
        /// below do. The cast is an unboxing cast, so it works only when the provider returns a
        /// 64-bit integer; a boxed int would throw InvalidCastException.
        /// </summary>
        public long Count(string tableName)
        {
            var command = Connection.CommandBuilder.CreateSelect();

            command.From.Add(tableName);
            command.Select.Add(new Function(FunctionTypeEnum.COUNT), "Id");

            return (long)Connection.ExecuteScalar(command, false);
        }

        /// <summary>
        /// The four count wrappers use the same table names that the insert and delete methods
        /// write to.
        /// </summary>
        public long ParkCount()
        {
            return Count("Park");
        }

        public long MachineCount()
        {
            return Count("Machine");
        }

        public long RoleCount()
        {
            return Count("Role");
        }

        public long DefinitionCount()
        {
            return Count("Definition");
        }

        /// <summary>
        /// Each GetX method with no arguments returns every row of its type, unfiltered; the type
        /// parameter alone selects what is loaded.
        /// </summary>
        public List<Park> GetParks()
        {
            return ConnectionHelper<Park>.GetObjects(Connection);
        }

        public List<Machine> GetMachines()
        {
            return ConnectionHelper<Machine>.GetObjects(Connection);
        }

        public List<Role> GetRoles()
        {
            return ConnectionHelper<Role>.GetObjects(Connection);
        }

        public List<Definition> GetDefinitions()
        {
            return ConnectionHelper<Definition>.GetObjects(Connection);
        }

        public List<Setting> GetSettings()
        {
            return ConnectionHelper<Setting>.GetObjects(Connection);
        }

        public List<LogicalRoot> GetLogicalRoots()
        {
            return ConnectionHelper<LogicalRoot>.GetObjects(Connection);
        }

        public List<Server> GetServers()
        {
            return ConnectionHelper<Server>.GetObjects(Connection);
        }

        /// <summary>
        /// Lookups by Id match a single equality condition on the Id column; ConnectionHelper
        /// decides what comes back when no row matches.
        /// </summary>
        public Park GetPark(long id)
        {
            return ConnectionHelper<Park>.GetObject(Connection,
                new ConditionEqual("Id", new Constant(id)));
        }

        public Machine GetMachine(long id)
        {
            return ConnectionHelper<Machine>.GetObject(Connection,
                new ConditionEqual("Id", new Constant(id)));
        }

        public Role GetRole(long id)
        {
            return ConnectionHelper<Role>.GetObject(Connection,
                new ConditionEqual("Id", new Constant(id)));
        }

        public Definition GetDefinition(long id)
        {
            return ConnectionHelper<Definition>.GetObject(Connection,
                new ConditionEqual("Id", new Constant(id)));
        }

        /// <summary>
        /// Settings are found by their Key column, not an Id, which matches the Where clause used
        /// by UpdateSetting.
        /// </summary>
        public Setting GetSetting(string key)
        {
            return ConnectionHelper<Setting>.GetObject(Connection,
                new ConditionEqual("Key", new Constant(key)));
        }

        public LogicalRoot GetLogicalRoot(long id)
        {
            return ConnectionHelper<LogicalRoot>.GetObject(Connection,
                new ConditionEqual("Id", new Constant(id)));
        }

        public Server GetServer(long id)
        {
            return ConnectionHelper<Server>.GetObject(Connection,
                new ConditionEqual("Id", new Constant(id)));
        }

        /// <summary>
        /// Used by InsertPark to read the new row back, so it only identifies the inserted park
        /// when names are unique in the Park table.
        /// </summary>
        public Park GetPark(string name)
        {
            return ConnectionHelper<Park>.GetObject(Connection,
                new ConditionEqual("Name", new Constant(name)));
        }

        /// <summary>
        /// All six columns must match exactly, because the conditions are chained with And; for
        /// example a machine saved with port 8080 is not found by a call passing 80, even if every
        /// other value is equal.
        /// </summary>
        public Machine GetMachine(string name, string externalName, string ipaddressv4, string ipaddressv6, long portnumber, string rootname)
        {
            ConditionBase condition = new ConditionEqual("Name", new Constant(name));
            condition = condition.And(new ConditionEqual("ExternalName", new Constant(externalName)));
            condition = condition.And(new ConditionEqual("IPaddressv4", new Constant(ipaddressv4)));
            condition = condition.And(new ConditionEqual("IPaddressv6", new Constant(ipaddressv6)));
            condition = condition.And(new ConditionEqual("Portnumber", new Constant(portnumber)));
            condition = condition.And(new ConditionEqual("RootName", new Constant(rootname)));

            return ConnectionHelper<Machine>.GetObject(Connection, condition);
        }

        public Role GetRole(string name)
        {
            return ConnectionHelper<Role>.GetObject(Connection,
                new ConditionEqual("Name", new Constant(name)));
        }

        /// <summary>
        /// A definition is identified by its park, machine and role ids together, the same triple
        /// InsertDefinition writes and then reads back.
        /// </summary>
        public Definition GetDefinition(long parkid, long machineid, long roleid)
        {
            ConditionBase condition = new ConditionEqual("ParkId", new Constant(parkid));
            condition = condition.And(new ConditionEqual("MachineId", new Constant(machineid)));
            condition = condition.And(new ConditionEqual("RoleId", new Constant(roleid)));

            return ConnectionHelper<Definition>.GetObject(Connection, condition);
        }

        public LogicalRoot GetLogicalRoot(string name)
        {
            return ConnectionHelper<LogicalRoot>.GetObject(Connection,
                new ConditionEqual("Name", new Constant(name)));
        }

        /// <summary>
        /// Same matching as GetMachine plus ParkId, so servers with identical network details in
        /// different parks stay apart; Roles and Binding play no part in the match.
        /// </summary>
        public Server GetServer(string name, string externalName, string ipaddressv4, string ipaddressv6, long portnumber, string rootname, long parkId)
        {
            ConditionBase condition = new ConditionEqual("Name", new Constant(name));
            condition = condition.And(new ConditionEqual("ExternalName", new Constant(externalName)));
            condition = condition.And(new ConditionEqual("IPaddressv4", new Constant(ipaddressv4)));
            condition = condition.And(new ConditionEqual("IPaddressv6", new Constant(ipaddressv6)));
            condition = condition.And(new ConditionEqual("Portnumber", new Constant(portnumber)));
            condition = condition.And(new ConditionEqual("RootName", new Constant(rootname)));
            condition = condition.And(new ConditionEqual("ParkId", new Constant(parkId)));

            return ConnectionHelper<Server>.GetObject(Connection, condition);
        }

        /// <summary>
        /// Id is never written, so the stored row's Id comes from the database and reaches the
        /// caller only through the GetPark(name) read that follows.
        /// </summary>
        public Park InsertPark(Park park)
        {
            var command = Connection.CommandBuilder.CreateInsert();

            command.TableName = "Park";
            command.Values.Add("Name", new Constant(park.Name));
            command.Values.Add("RunMode", new Constant(park.RunMode));
            command.Values.Add("Loadbalancer", new Constant(park.Loadbalancer));
            command.Values.Add("MasterAddress", new Constant(park.MasterAddress));
            command.Values.Add("IsPublic", new Constant(park.IsPublic));
            command.Values.Add("SessionMode", new Constant(park.SessionMode));
            command.Values.Add("AuditTrailMode", new Constant(park.AuditTrailMode));
            command.Values.Add("DeleteDataAfterUpload", new Constant(park.DeleteDataAfterUpload));
            command.Values.Add("SyncDataWhenConnected", new Constant(park.SyncDataWhenConnected));
            command.Values.Add("SyncSurveysWhenConnected", new Constant(park.SyncSurveysWhenConnected));

            Connection.ExecuteNonQuery(command, false);

            return GetPark(park.Name);
        }

        public Machine InsertMachine(Machine machine)
        {
            var command = Connection.CommandBuilder.CreateInsert();

            command.TableName = "Machine";
            command.Values.Add("Name", new Constant(machine.Name));
            command.Values.Add("ExternalName", new Constant(machine.ExternalName));
            command.Values.Add("IPaddressv4", new Constant(machine.IPaddressv4));
            command.Values.Add("IPaddressv6", new Constant(machine.IPaddressv6));
            command.Values.Add("Portnumber", new Constant(machine.Portnumber));
            command.Values.Add("RootName", new Constant(machine.RootName));

            Connection.ExecuteNonQuery(command, false);

            // Reads back with the exact six values just inserted, so the result is the stored row,
            // including its Id.
            return GetMachine(machine.Name, machine.ExternalName, machine.IPaddressv4, machine.IPaddressv6, machine.Portnumber, machine.RootName);
        }

        public Role InsertRole(Role role)
        {
            var command = Connection.CommandBuilder.CreateInsert();

            command.TableName = "Role";
            command.Values.Add("Name", new Constant(role.Name));

            Connection.ExecuteNonQuery(command, false);

            return GetRole(role.Name);
        }

        /// <summary>
        /// Writes only the three foreign ids; the returned object comes from reading the row back
        /// by that triple.
        /// </summary>
        public Definition InsertDefinition(Definition definition)
        {
            var command = Connection.CommandBuilder.CreateInsert();

            command.TableName = "Definition";
            command.Values.Add("ParkId", new Constant(definition.ParkId));
            command.Values.Add("MachineId", new Constant(definition.MachineId));
            command.Values.Add("RoleId", new Constant(definition.RoleId));

            Connection.ExecuteNonQuery(command, false);

            return GetDefinition(definition.ParkId, definition.MachineId, definition.RoleId);
        }

        /// <summary>
        /// Unlike the other inserts, this returns the argument unchanged with no read-back, since a
        /// setting is addressed by its Key rather than a generated Id.
        /// </summary>
        public Setting InsertSetting(Setting setting)
        {
            var command = Connection.CommandBuilder.CreateInsert();

            command.TableName = "Setting";
            command.Values.Add("Key", new Constant(setting.Key));
            command.Values.Add("Value", new Constant(setting.Value));

            Connection.ExecuteNonQuery(command, false);

            return setting;
        }

        /// <summary>
        /// Reads back by Name alone, although Location and WebsiteId are also written.
        /// </summary>
        public LogicalRoot InsertLogicalRoot(LogicalRoot logicalRoot)
        {
            var command = Connection.CommandBuilder.CreateInsert();

            command.TableName = "LogicalRoot";
            command.Values.Add("Name", new Constant(logicalRoot.Name));
            command.Values.Add("Location", new Constant(logicalRoot.Location));
            command.Values.Add("WebsiteId", new Constant(logicalRoot.WebsiteId));

            Connection.ExecuteNonQuery(command, false);

            return GetLogicalRoot(logicalRoot.Name);
        }

        /// <summary>
        /// Roles and Binding are stored, but the read-back matches only the seven identifying
        /// columns, so their stored values come back through GetServer.
        /// </summary>
        public Server InsertServer(Server server)
        {
            var command = Connection.CommandBuilder.CreateInsert();

            command.TableName = "Server";
            command.Values.Add("ParkId", new Constant(server.ParkId));
            command.Values.Add("Name", new Constant(server.Name));
            command.Values.Add("ExternalName", new Constant(server.ExternalName));
            command.Values.Add("IPaddressv4", new Constant(server.IPaddressv4));
            command.Values.Add("IPaddressv6", new Constant(server.IPaddressv6));
            command.Values.Add("Portnumber", new Constant(server.Portnumber));
            command.Values.Add("RootName", new Constant(server.RootName));
            command.Values.Add("Roles", new Constant(server.Roles));
            command.Values.Add("Binding", new Constant(server.Binding));

            Connection.ExecuteNonQuery(command, false);

            return GetServer(server.Name, server.ExternalName, server.IPaddressv4, server.IPaddressv6, server.Portnumber,
                server.RootName, server.ParkId);
        }

        /// <summary>
        /// Each delete removes rows by Id only and ignores every other field of the argument, so
        /// the object must carry the Id the database gave it, as returned by a Get or Insert
        /// method. Rows in other tables that refer to the deleted one are not touched here.
        /// </summary>
        public void DeletePark(Park park)
        {
            var command = Connection.CommandBuilder.CreateDelete();

            command.TableName = "Park";
            command.Where.And(new ConditionEqual("Id", new Constant(park.Id)));

            Connection.ExecuteNonQuery(command, false);
        }

        public void DeleteMachine(Machine machine)
        {
            var command = Connection.CommandBuilder.CreateDelete();

            command.TableName = "Machine";
            command.Where.And(new ConditionEqual("Id", new Constant(machine.Id)));

            Connection.ExecuteNonQuery(command, false);
        }

        public void DeleteRole(Role role)
        {
            var command = Connection.CommandBuilder.CreateDelete();

            command.TableName = "Role";
            command.Where.And(new ConditionEqual("Id", new Constant(role.Id)));

            Connection.ExecuteNonQuery(command, false);
        }

        public void DeleteDefinition(Definition definition)
        {
            var command = Connection.CommandBuilder.CreateDelete();

            command.TableName = "Definition";
            command.Where.And(new ConditionEqual("Id", new Constant(definition.Id)));

            Connection.ExecuteNonQuery(command, false);
        }

        public void DeleteLogicalRoot(LogicalRoot logicalRoot)
        {
            var command = Connection.CommandBuilder.CreateDelete();
            command.TableName = "LogicalRoot";
            command.Where.And(new ConditionEqual("Id", new Constant(logicalRoot.Id)));

            Connection.ExecuteNonQuery(command, false);
        }

        public void DeleteServer(Server server)
        {
            var command = Connection.CommandBuilder.CreateDelete();
            command.TableName = "Server";
            command.Where.And(new ConditionEqual("Id", new Constant(server.Id)));

            Connection.ExecuteNonQuery(command, false);
        }

        /// <summary>
        /// Sets Value on the row whose Key matches. The affected-row count is not checked, so a key
        /// with no row changes nothing and still returns the argument as if it had been saved.
        /// </summary>
        public Setting UpdateSetting(Setting setting)
        {
            var command = Connection.CommandBuilder.CreateUpdate();
            command.TableName = "Setting";
            command.Where.And(new ConditionEqual("Key", new Constant(setting.Key)));
            command.Set.Add("Value", new Constant(setting.Value));

            Connection.ExecuteNonQuery(command, false);

            return setting;
        }

        /// <summary>
        /// Locates the row by Id and rewrites every column except Name, so a changed Name on the
        /// argument is not saved. Returns the argument, not a fresh read of the row.
        /// </summary>
        public Park UpdatePark(Park park)
        {
            var command = Connection.CommandBuilder.CreateUpdate();
            command.TableName = "Park";
            command.Where.And(new ConditionEqual("Id", new Constant(park.Id)));
            command.Set.Add("RunMode", new Constant(park.RunMode));
            command.Set.Add("Loadbalancer", new Constant(park.Loadbalancer));
            command.Set.Add("MasterAddress", new Constant(park.MasterAddress));
            command.Set.Add("IsPublic", new Constant(park.IsPublic));
            command.Set.Add("SessionMode", new Constant(park.SessionMode));
            command.Set.Add("AuditTrailMode", new Constant(park.AuditTrailMode));
            command.Set.Add("DeleteDataAfterUpload", new Constant(park.DeleteDataAfterUpload));
            command.Set.Add("SyncDataWhenConnected", new Constant(park.SyncDataWhenConnected));
            command.Set.Add("SyncSurveysWhenConnected", new Constant(park.SyncSurveysWhenConnected));

            Connection.ExecuteNonQuery(command, false);

            return park;
        }

        /// <summary>
        /// SuppressFinalize stops the finalizer from running again once the connection has been
        /// released here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// True only when called from Dispose(); the finalizer passes false. Because the field is
        /// set to null after disposal, this must run with true only once: a second call would
        /// dereference the null field.
        /// </summary>
        protected void Dispose(bool itIsSafeToAlsoFreeManagedObjects)
        {
            if (itIsSafeToAlsoFreeManagedObjects)
            {
                Connection.Dispose();
                Connection = null;
            }
        }
    }
}
