/*
 * Declares operations for reading, adding, changing and removing server park definitions, plus
 * getting and setting server type, master address, commercial web server, defined roles and
 * logical roots. Park lookups come in three definition shapes, taking a name, a filter object, or
 * returning all parks, with a generic form for any IServerParkDefinition type. It extends
 * IDisposable, so callers should dispose an instance when done.
 */
using System;
using PritaNor.Blaise.Administer.DataContract.Deploy;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer
{
    /// <summary>
    /// Server Definition in ServerPark
    /// </summary>
    public interface IServerParkDefinitionManager : IDisposable
    {
        ServerParkDefinition GetServerParkDefinition(string name);

        ServerParkDefinition2 GetServerParkDefinition2(string name);

        ServerParkDefinition3 GetServerParkDefinition3(string name);

        bool GetServerParkDefinition(string name, IServerParkDefinition foundServerParkReturn);

        ServerParkDefinition[] GetAllServerParkDefinitions();

        ServerParkDefinition2[] GetAllServerParkDefinitions2();

        ServerParkDefinition3[] GetAllServerParkDefinitions3();

        T[] GetAllServerParkDefinitions<T>() where T : IServerParkDefinition;

        ServerParkDefinition2 GetServerParkDefinition(ServerParkDefinition2 filter);

        ServerParkDefinition GetServerParkDefinition(ServerParkDefinition filter);

        ServerParkDefinition3 GetServerParkDefinition(ServerParkDefinition3 filter);

        bool GetServerParkDefinition(IServerParkDefinition filter, IServerParkDefinition foundServerParkReturn);

        void InsertServerParkDefinition(IServerParkDefinition save);

        void UpdateServerParkDefinition(IServerParkDefinition updated);

        void DeleteServerParkDefinition(IServerParkDefinition delete);

        ServerType GetServerType();

        string GetCommercialWebserver();

        void SetCommercialWebserver(string commercialWebserver);

        string GetMasterAddress();

        string GetMasterAddress(string serverPark);

        /// <summary>
        /// Server type and master address are set together in one call, while GetServerType and
        /// GetMasterAddress read them separately.
        /// </summary>
        void SetServerType(ServerType value, string master);

        string[] GetDefinedRoles();

        void SetDefinedRoles(string[] roles);

        Root[] GetAllLogicalRoots();

        void InsertLogicalRoot(Root save);

        void DeleteLogicalRoot(Root delete);
    }

}
