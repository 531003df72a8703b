using System.Collections.Generic;
using PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.ORM
{
    /// <summary>
    /// ORM providing direct access to underlying tables
    /// of the ServerManager database.
    /// </summary>
    public interface IServerManagerDatabase
    {
        #region Counters
        /// <summary>
        /// Return the number of rows in Park
        /// </summary>
        /// <returns></returns>
        long ParkCount();

        /// <summary>
        /// Return the number of rows in Machine
        /// </summary>
        /// <returns></returns>
        long MachineCount();

        /// <summary>
        /// Return the number of rows in Role
        /// </summary>
        /// <returns></returns>
        long RoleCount();

        /// <summary>
        /// Return the number of rows in Definition
        /// </summary>
        /// <returns></returns>
        long DefinitionCount();
        #endregion Counters



        #region Loaders

        /// <summary>
        /// Retrieve all parks
        /// </summary>
        /// <returns></returns>
        List<Park> GetParks();

        /// <summary>
        /// Retrieve all machines
        /// </summary>
        /// <returns></returns>
        List<Machine> GetMachines();

        /// <summary>
        /// Retrieve all roles
        /// </summary>
        /// <returns></returns>
        List<Role> GetRoles();

        /// <summary>
        /// Retrieve all definitions
        /// </summary>
        /// <returns></returns>
        List<Definition> GetDefinitions();

        /// <summary>
        /// Retrieve all settings
        /// </summary>
        /// <returns></returns>
        List<Setting> GetSettings();

        /// <summary>
        /// Returns every logical root row, with no filtering applied.
        /// </summary>
        List<LogicalRoot> GetLogicalRoots();

        List<Server> GetServers();

        /// <summary>
        /// Retrieve a specific park by id
        /// </summary>
        /// <param name="id">Id of the park to retrieve</param>
        /// <returns></returns>
        Park GetPark(long id);

        /// <summary>
        /// Retrieve a specific machine by id
        /// </summary>
        /// <param name="id">Id of the machine to retrieve</param>
        /// <returns></returns>
        Machine GetMachine(long id);

        /// <summary>
        /// Retrieve a specific role by id
        /// </summary>
        /// <param name="id">Id of the role to retrieve</param>
        /// <returns></returns>
        Role GetRole(long id);

        /// <summary>
        /// Retrieve a specific definition by id
        /// </summary>
        /// <param name="id">Id of the definition to retrieve</param>
        /// <returns></returns>
        Definition GetDefinition(long id);

        /// <summary>
        /// Retrieve a specific setting by key
        /// </summary>
        /// <param name="key">Key of the setting to retrieve</param>
        /// <returns></returns>
        Setting GetSetting(string key);

        /// <summary>
        /// Looks up one row by its id, in the same way as the documented id lookups above.
        /// </summary>
        LogicalRoot GetLogicalRoot(long id);

        Server GetServer(long id);

        /// <summary>
        /// Retrieve unique instance of Park by class fields
        /// </summary>
        /// <param name="name">Name of the park to retrieve</param>
        /// <returns></returns>
        Park GetPark(string name);

        /// <summary>
        /// Retrieve unique instance of Machine by class fields
        /// </summary>
        /// <returns></returns>
        Machine GetMachine(string name, string externalName, string ipaddressv4, string ipaddressv6, long portnumber, string rootname);

        /// <summary>
        /// Retrieve unique instance of Role by class fields
        /// </summary>
        /// <param name="name">Name of the role to retrieve</param>
        /// <returns></returns>
        Role GetRole(string name);

        /// <summary>
        /// Retrieve unique instance of Definition by class fields
        /// </summary>
        /// <returns></returns>
        Definition GetDefinition(long parkid, long machineid, long roleid);

        /// <summary>
        /// Logical roots are looked up by name alone, so a name is expected to identify exactly one
        /// root.
        /// </summary>
        LogicalRoot GetLogicalRoot(string name);

        /// <summary>
        /// Matches on every field including parkId, so servers with the same endpoint in different
        /// parks are kept apart.
        /// </summary>
        Server GetServer(string name, string externalName, string ipaddressv4, string ipaddressv6, long portnumber, string rootname, long parkId);

        #endregion Loaders


        #region Modification Methods

        /// <summary>
        /// Insert a new Park into the database
        /// </summary>
        /// <param name="park">Park to insert</param>
        /// <returns></returns>
        Park InsertPark(Park park);

        /// <summary>
        /// Insert a new Machine into the database
        /// </summary>
        /// <param name="machine">Machine to insert</param>
        /// <returns></returns>
        Machine InsertMachine(Machine machine);

        /// <summary>
        /// Insert a new Role into the database
        /// </summary>
        /// <param name="role">Role to insert</param>
        /// <returns></returns>
        Role InsertRole(Role role);

        /// <summary>
        /// Insert a new Definition into the database
        /// </summary>
        /// <param name="definition">Definition to insert</param>
        /// <returns></returns>
        Definition InsertDefinition(Definition definition);

        /// <summary>
        /// Insert a new Setting into the database
        /// </summary>
        /// <param name="setting">Setting to insert</param>
        /// <returns></returns>
        Setting InsertSetting(Setting setting);

        /// <summary>
        /// Returns the stored row, which may hold the id assigned when it was inserted.
        /// </summary>
        LogicalRoot InsertLogicalRoot(LogicalRoot logicalRoot);

        Server InsertServer(Server server);

        /// <summary>
        /// Delete the given Park
        /// </summary>
        /// <param name="park">The park being deleted</param>
        /// <returns></returns>
        void DeletePark(Park park);

        /// <summary>
        /// Delete the given Machine
        /// </summary>
        /// <param name="machine">The machine being deleted</param>
        /// <returns></returns>
        void DeleteMachine(Machine machine);

        /// <summary>
        /// Delete the given Role
        /// </summary>
        /// <param name="role">The role being deleted</param>
        /// <returns></returns>
        void DeleteRole(Role role);

        /// <summary>
        /// Delete the given Definition
        /// </summary>
        /// <param name="definition">The definition being deleted</param>
        /// <returns></returns>
        void DeleteDefinition(Definition definition);

        /// <summary>
        /// Removes the row matching the given object, like the other delete methods.
        /// </summary>
        void DeleteLogicalRoot(LogicalRoot logicalRoot);

        void DeleteServer(Server server);

        /// <summary>
        /// Updates the setting with the given key from the database from the given object
        /// </summary>
        /// <param name="setting">New setting object</param>
        /// <returns></returns>
        Setting UpdateSetting(Setting setting);

        /// <summary>
        /// Updates the park with the given id from the database from the given object
        /// </summary>
        /// <param name="park">New park object</param>
        /// <returns></returns>
        Park UpdatePark(Park park);

        #endregion Modification Methods
    }

}
