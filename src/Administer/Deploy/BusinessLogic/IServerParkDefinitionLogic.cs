/*
 * Declares the contract for managing server park definitions and the server's own settings. It
 * covers create, read, update and delete of definitions in three concrete shapes plus a generic
 * read, and the server type and master address. It also covers the commercial web server, defined
 * roles, logical roots, websites, and string-returning validation and port or binding checks.
 */
namespace PritaNor.Blaise.Administer.Deploy.BusinessLogic
{
    using PritaNor.Blaise.Administer.DataContract.Deploy;

    public interface IServerParkDefinitionLogic
    {
        #region Public Methods and Operators

        void CreateServerParkDefinition(IServerParkDefinition definitionToCreate);

        IServerParkDefinition ReadServerParkDefinition(string nameOfDefinition);

        /// <summary>
        /// The numbered reads return concrete definition types rather than the interface, so
        /// callers need no cast.
        /// </summary>
        ServerParkDefinition2 ReadServerParkDefinition2(string nameOfDefinition);

        ServerParkDefinition3 ReadServerParkDefinition3(string nameOfDefinition);

        IServerParkDefinition ReadServerParkDefinition(IServerParkDefinition filter);

        ServerParkDefinition[] ReadAllServerParkDefinitions();

        ServerParkDefinition2[] ReadAllServerParkDefinitions2();

        ServerParkDefinition3[] ReadAllServerParkDefinitions3();

        /// <summary>
        /// Generic counterpart of the three typed read-all methods, with T constrained to
        /// IServerParkDefinition.
        /// </summary>
        T[] ReadAllServerParkDefinitions<T>() where T : IServerParkDefinition;

        void UpdateServerParkDefinition(IServerParkDefinition definitionToUpdate);

        void DeleteServerParkDefinition(IServerParkDefinition definitionToDelete);

        ServerType ReadServerType();
        string ReadMasterAddress();
        /// <summary>
        /// Park-scoped overload of the parameterless master address read.
        /// </summary>
        string ReadMasterAddress(string serverPark);

        string ReadCommercialWebServer();
        string ReadCommercialWebServer(string serverpark);
        void UpdateCommercialWebServer(string type, string port);

        void UpdateServerType(ServerType value, string master);

        IRoleInfo[] ReadDefinedRoles();

        void UpdateDefinedRoles(string[] roles);

        bool IsInteractiveConnectionAllowed();

        /// <summary>
        /// Both verify methods take a callback that receives an IServerParkDefinition and return a
        /// string, unlike the void update methods.
        /// </summary>
        string VerifyAndCorrectPorts(System.Action<IServerParkDefinition> parkAction);
        string VerifyAndCorrectBindings(System.Action<IServerParkDefinition> parkAction);

        Root[] ReadAllLogicalRoots();
        Website[] ReadAllWebsites();
        void CreateLogicalRoot(Root logicalRootToCreate);
        void DeleteLogicalRoot(Root logicalRootToDelete);

        /// <summary>
        /// perform different kind of validations
        /// </summary>
        string IsValid(IServerParkDefinition definition);
        /// <summary>
        /// A second string-returning check, used for master definitions, alongside the general
        /// IsValid.
        /// </summary>
        string IsValidForMaster(IServerParkDefinition definition);
        #endregion
    }
}
