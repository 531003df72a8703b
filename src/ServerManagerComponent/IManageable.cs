using System;
using System.Security;
using System.Security.Claims;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.DataContract.Reporting;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Runtime.DataContract.Configuration;
using PritaNor.Blaise.Security.DataContract.Management;
using User = PritaNor.Blaise.Security.DataContract.Management.User;
using User2 = PritaNor.Blaise.Security.DataContract.Management.User2;
using Role = PritaNor.Blaise.Security.DataContract.Management.Role;
using InstrumentConfiguration = PritaNor.Blaise.Runtime.DataContract.Configuration.InstrumentConfiguration;
using InstrumentConfiguration3 = PritaNor.Blaise.Runtime.DataContract.Configuration.InstrumentConfiguration3;
using ServerParkInstrumentConfiguration = PritaNor.Blaise.Runtime.DataContract.Configuration.ServerParkInstrumentConfiguration;

namespace PritaNor.Blaise.ServerManagerComponent
{
    #region Enums
    /// <summary>
    /// Result of a server connect attempt.
    /// </summary>
    public enum ConnectionResult
    {
        /// <summary>
        /// Connected successfully to supplier.
        /// </summary>
        Success,

        /// <summary>
        /// Cannot find supplier.
        /// </summary>
        Failure,

        /// <summary>
        /// Cannot connect my mode. E.g. server manager is in server park mode but supplier is in logical roots mode.
        /// </summary>
        NotAllowed,

        /// <summary>
        /// The server was reached but refused the login.
        /// </summary>
        LoginFailed
    }

    /// <summary>
    /// Holds the supported server manager modes.
    /// </summary>
    public enum ServermanagerMode
    {
        /// <summary>
        /// Server park.
        /// </summary>
        ServerPark = 0,

        /// <summary>
        /// Standalone roots.
        /// </summary>
        LogicalRoots = 1
    }

    /// <summary>
    /// Holds the supported blaise servers versions.
    /// </summary>
    public enum SupportVersion
    {
        /// <summary>
        /// September 2013
        /// </summary>
        September2013,

        /// <summary>
        /// September 2014.
        /// </summary>
        September2014,

        /// <summary>
        /// December 2014.
        /// </summary>
        December2014,

        /// <summary>
        /// June 2015.
        /// </summary>
        June2015,

        /// <summary>
        /// November 2015.
        /// </summary>
        November2015,

        /// <summary>
        /// March 2016-1
        /// </summary>
        March201603,

        /// <summary>
        /// June 2016.
        /// </summary>
        June2016
    }

    #endregion

    /// <summary>
    /// Holds all exchange functionality of server manager with a server.
    /// </summary>
    public interface IManageable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the server to connect to.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        string Server { get; set; }

        /// <summary>
        /// The port of the remote E.g. Server with which to connect with, for instance 8031.
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Gets or sets the binding, endpoint to connect with server.
        /// </summary>
        /// <value>
        /// The binding.
        /// </value>
        string Binding { get; set; }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        string UserName { get; set; }

        /// <summary>
        /// Gets the password to communicate with the environment.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        SecureString Password { get; }

        /// <summary>
        /// Gets or sets the claims principal.
        /// </summary>
        /// <value>
        /// The claims principal.
        /// </value>
        ClaimsPrincipal ClaimsPrincipal { get; set; }

        /// <summary>
        /// Indicates that the connection with the environment has been (unexpectedly) lost.
        /// </summary>
        event EventHandler<EventArgs> RequireReconnect;

        /// <summary>
        /// Returns true if the connected blaise server is a mono installation, otherwise it is .net.
        /// </summary>
        bool MonoHost { get; }

        /// <summary>
        /// Occurs when the callback on progress changes.
        /// </summary>
        event EventHandler<ProgressReportEventArgs> ProgressChanged;

        #endregion

        #region Connection, Authentication

        /// <summary>
        /// Registers the specified [server].
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="port">The port of the remote connection to connect to e.g. Server, for instance 8031.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        ConnectionResult Connect(string server, int port, string username, SecureString password);

        /// <summary>
        /// Registers the specified [server].
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="port">The port of the remote connection to connect to e.g. Server, for instance 8031.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="rethrow">if set to <c>true</c> communication errors will be rethrown.</param>
        ConnectionResult Connect(string server, int port, string username, SecureString password, bool rethrow);

        /// <summary>
        /// Registers the specified [server].
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="port">The port of the remote connection to connect to e.g. Server, for instance 8031.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="rethrow">if set to <c>true</c> communication errors will be rethrown.</param>
        /// <param name="monoHost">True if a Mono server is expected.</param>
        ConnectionResult Connect(string server, int port, string username, SecureString password, bool rethrow, bool monoHost);

        /// <summary>
        /// Disconnects this instance if any.
        /// </summary>
        bool Disconnect();
        #endregion

        #region Instrument Management

        /// <summary>
        /// Reads the instruments.
        /// </summary>
        InstrumentMeta[] ReadInstruments();

        /// <summary>
        /// Deactivates the instrument.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        void DeactivateInstrument(InstrumentMeta instrument);

        /// <summary>
        /// Reactivates the instrument.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        void ActivateInstrument(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        InstrumentConfiguration ReadInstrumentConfigurationSettings(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        InstrumentConfiguration3 ReadInstrumentConfigurationSettings3(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        InstrumentConfiguration201603 ReadInstrumentConfigurationSettings201603(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings for the server park.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        ServerParkInstrumentConfiguration3 ReadInstrumentConfigurationSettingsForPark3(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings for the server park.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        ServerParkInstrumentConfiguration201603 ReadInstrumentConfigurationSettingsForPark201603(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings for the server park.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        ServerParkInstrumentConfiguration201606 ReadInstrumentConfigurationSettingsForPark201606(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings for the server park.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        ServerParkInstrumentConfiguration2 ReadInstrumentConfigurationSettingsForPark2(InstrumentMeta instrument);

        /// <summary>
        /// Reads the instrument configuration settings for the server park.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        [Obsolete("Use ReadInstrumentConfigurationSettingsForPark2 instead")]
        ServerParkInstrumentConfiguration ReadInstrumentConfigurationSettingsForPark(InstrumentMeta instrument);
        #endregion

        #region Server Park Management

        /// <summary>
        /// Reads all server groups.
        /// </summary>
        ServerParkDefinition2[] ReadServerGroups();

        /// <summary>
        /// Reads all server groups.
        /// </summary>
        IServerParkDefinition[] ReadServerGroups2();

        /// <summary>
        /// Reads the server group.
        /// </summary>
        /// <param name="nameOfServerPark">The name of server park.</param>
        ServerParkDefinition2 ReadServerGroup(string nameOfServerPark);

        /// <summary>
        /// Reads the server group.
        /// </summary>
        /// <param name="nameOfServerPark">The name of server park.</param>
        IServerParkDefinition ReadServerGroup2(string nameOfServerPark);

        /// <summary>
        /// Reads the server group.
        /// </summary>
        /// <param name="nameOfServerPark">The name of server park.</param>
        /// <param name="includeStatus">Determines if status of the server park should be included.</param>
        ServerParkDefinition2 ReadServerGroup(string nameOfServerPark, bool includeStatus);

        /// <summary>
        /// Reads the server group.
        /// </summary>
        /// <param name="nameOfServerPark">The name of server park.</param>
        /// <param name="includeStatus">Determines if status of the server park should be included.</param>
        IServerParkDefinition ReadServerGroup2(string nameOfServerPark, bool includeStatus);

        /// <summary>
        /// Reads the name of the server groups.
        /// </summary>
        string[] ReadServerGroupNames();

        /// <summary>
        /// Saves the server park.
        /// </summary>
        /// <param name="park">The park.</param>
        void SaveServerParkDefinition(ServerParkDefinition2 park);

        /// <summary>
        /// Saves the server park.
        /// </summary>
        /// <param name="park">The park.</param>
        void SaveServerParkDefinition(IServerParkDefinition park);
                
        /// <summary>
        /// Saves the server park.
        /// </summary>
        /// <param name="park">The park.</param>
        ServerParkOperationResult SaveServerParkDefinition2(IServerParkDefinition park);

        /// <summary>
        /// Deletes the server park.
        /// </summary>
        /// <param name="park">The park.</param>
        void DeleteServerParkDefinition(ServerParkDefinition2 park);

        /// <summary>
        /// Deletes the server park.
        /// </summary>
        /// <param name="park">The park.</param>
        ServerParkOperationResult DeleteServerParkDefinition2(ServerParkDefinition2 park);

        /// <summary>
        /// Uploads the and install survey.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="park">The park.</param>
        /// <param name="manifest">Contains the user-specified survey details.</param>
        void UploadAndInstallSurvey(string package, ServerParkDefinition2 park, Manifest manifest);

        /// <summary>
        /// Uploads the and install survey.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="park">The park.</param>
        /// <param name="manifest">Contains the user-specified survey details.</param>
        void UploadAndInstallSurvey(string package, IServerParkDefinition park, Manifest manifest);

        /// <summary>
        /// Deletes the survey.
        /// </summary>
        /// <param name="instrumentName">Name of the instrument.</param>
        /// <param name="instrumentId">The instrument identifier.</param>
        /// <param name="park">The park.</param>
        void DeleteSurvey(string instrumentName, string instrumentId, string park);

        /// <summary>
        /// Reads the defined roles.
        /// </summary>
        RoleInfo[] ReadDefinedRoles();

        /// <summary>
        /// Reads the defined roles2.
        /// </summary>
        IRoleInfo[] ReadDefinedRoles2();

        /// <summary>
        /// Reads the logical roots.
        /// </summary>
        Root[] ReadLogicalRoots();

        /// <summary>
        /// Reads the remote logical roots.
        /// </summary>
        /// <param name="remoteServer">The remote server.</param>
        /// <param name="remotePort">The remote port.</param>
        Root[] ReadRemoteLogicalRoots(string remoteServer, int remotePort);

        /// <summary>
        /// Creates the logical root.
        /// </summary>
        /// <param name="rootToCreate">The root to create.</param>
        void CreateLogicalRoot(Root rootToCreate);

        /// <summary>
        /// Updates the logical root.
        /// </summary>
        /// <param name="rootToUpdate">The root to update.</param>
        void UpdateLogicalRoot(Root rootToUpdate);

        /// <summary>
        /// Deletes the logical root.
        /// </summary>
        /// <param name="rootToDelete">The root to delete.</param>
        void DeleteLogicalRoot(Root rootToDelete);

        /// <summary>
        /// Reads the remote defined roles.
        /// </summary>
        /// <param name="remoteServer">The remote server.</param>
        /// <param name="remotePort">The remote port.</param>
        RoleInfo[] ReadRemoteDefinedRoles(string remoteServer, int remotePort);

        /// <summary>
        /// Unlike ReadRemoteDefinedRoles, this overload takes an explicit binding and returns
        /// IRoleInfo. The remote server, port and binding are passed per call, not taken from the
        /// Server, Port and Binding properties.
        /// </summary>
        IRoleInfo[] ReadRemoteDefinedRoles2(string remoteServer, int remotePort, string binding);

        /// <summary>
        /// The server is passed explicitly here and the park is given by name, whereas
        /// UploadAndInstallSurvey takes a park definition.
        /// </summary>
        void ReinstallSurvey(string server, string survey, string park);

        /// <summary>
        /// Reads all users.
        /// </summary>
        User[] ReadAllUsers();

        /// <summary>
        /// Reads all users2.
        /// </summary>
        User2[] ReadAllUsers2();

        /// <summary>
        /// Reads all users201606.
        /// </summary>
        IUser201606[] ReadAllUsers201606();

        /// <summary>
        /// Reads the user201606.
        /// </summary>
        /// <param name="userName">The name of the user.</param>
        IUser201606 ReadUser201606(string userName);

        /// <summary>
        /// Creates the user.
        /// </summary>
        /// <param name="userToCreate">The user to create.</param>
        void CreateUser(User userToCreate);

        /// <summary>
        /// Creates the user2.
        /// </summary>
        /// <param name="userToCreate">The user to create.</param>
        void CreateUser2(User2 userToCreate);

        /// <summary>
        /// Creates the user201606.
        /// </summary>
        /// <param name="userToCreate">The user to create.</param>
        void CreateUser201606(User201606 userToCreate);

        /// <summary>
        /// Updates the user.
        /// </summary>
        /// <param name="userToUpdate">The user to update.</param>
        void UpdateUser(User userToUpdate);

        /// <summary>
        /// Updates the user2.
        /// </summary>
        /// <param name="userToUpdate">The user to update.</param>
        void UpdateUser2(User2 userToUpdate);

        /// <summary>
        /// Updates the user201606.
        /// </summary>
        /// <param name="userToUpdate">The user to update.</param>
        void UpdateUser201606(User201606 userToUpdate);

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="userToDelete">The user to delete.</param>
        void DeleteUser(User userToDelete);

        /// <summary>
        /// Deletes the user2.
        /// </summary>
        /// <param name="userToDelete">The user to delete.</param>
        void DeleteUser2(User2 userToDelete);

        /// <summary>
        /// Deletes the user201606.
        /// </summary>
        /// <param name="userToDelete">The user to delete.</param>
        void DeleteUser201606(IUser201606 userToDelete);

        /// <summary>
        /// Changes the password of the user to the given value.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="oldpassword">The old password.</param>
        /// <param name="newpassword">The new password.</param>
        void ChangePassword(string username, string oldpassword, string newpassword);

        /// <summary>
        /// Reads the action claims for user.
        /// </summary>
        string[] ReadActionClaimsForUser();

        /// <summary>
        /// Reads the survey path.
        /// </summary>
        /// <param name="serverparkname">The serverparkname.</param>
        string ReadSurveyPath(string serverparkname);

        /// <summary>
        /// Updates the defined roles.
        /// </summary>
        /// <param name="roles">The roles.</param>
        void UpdateDefinedRoles(string[] roles);

        /// <summary>
        /// Reads the commercial web server.
        /// </summary>
        /// <param name="serverpark">The server park.</param>
        string ReadCommercialWebServer(string serverpark);

        /// <summary>
        /// Reads the instrument parameters.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        InstrumentRuntimeParameterValues ReadInstrumentRuntimeParameterValues(string instrument);

        /// <summary>
        /// Reads the ip addresses.
        /// </summary>
        /// <param name="machinename">The machinename.</param>
        string[] ReadIpAddresses(string machinename);

        /// <summary>
        /// Syncs the ports for mono.
        /// </summary>
        string SyncPorts();

        /// <summary>
        /// Remote counterpart of SyncPorts, aimed at the given server and port rather than the
        /// connected one. Like SyncPorts, it returns its result as a string.
        /// </summary>
        string RemoteSyncPorts(string remoteServer, int remotePort);

        /// <summary>
        /// Reads all websites usable for registering uploads.
        /// </summary>
        Website[] ReadWebsites();
        #endregion

        /// <summary>
        /// Gets or sets the service manager mode, which target are we targeting.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        ServermanagerMode Mode { get; set; }

        /// <summary>
        /// Gets the reporting information for an survey.
        /// </summary>
        /// <param name="instrumentId">The instrument identifier.</param>
        /// <param name="serverpark">The serverpark.</param>
        ReportingInfo GetReportingInfoForSurvey(Guid instrumentId, string serverpark);

        #region Version

        /// <summary>
        /// Gets or sets the current version of the deploy project.
        /// </summary>
        /// <value>
        /// The current version.
        /// </value>
        SupportVersion DeployVersion { get; set; }

        /// <summary>
        /// Gets or sets the current version of the configuration project.
        /// </summary>
        /// <value>
        /// The current version.
        /// </value>
        SupportVersion ConfigurationVersion { get; set; }
        #endregion

        /// <summary>
        /// Reads all configuration settings.
        /// </summary>
        IInstrumentConfiguration201603[] ReadAllConfigurationSettings();

        /// <summary>
        /// Reads the machine configurations for the given server park.
        /// </summary>
        /// <param name="serverparkname">The serverparkname.</param>
        IMachineConfigurations201603[] GetMachineConfigurationsForPark(string serverparkname);

        /// <summary>
        /// Restriction method to check if we can add the given survey.
        /// </summary>
        /// <param name="manifest">The manifest.</param>
        /// <param name="serverPark">The serverpark to install the survey on.</param>
        string CanAddSurvey(Manifest manifest, string serverPark);

        #region Role Management

        /// <summary>
        /// Gets the roles.
        /// </summary>
        /// <param name="onlyAllowedRoles">if set to <c>true</c> only the allowed roles are returned.</param>
        Role[] GetRoles(bool onlyAllowedRoles = false);

        /// <summary>
        /// Gets the role with the given identifier.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        Role GetRole(long roleId);

        /// <summary>
        /// Creates the role.
        /// </summary>
        /// <param name="role">The role to create.</param>
        long CreateRole(Role role);

        /// <summary>
        /// Updates the role.
        /// </summary>
        /// <param name="role">The role to update.</param>
        void UpdateRole(Role role);

        /// <summary>
        /// Updates the permissions of the role.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="permissions">The permissions.</param>
        void UpdateRolePermissions(long roleId, ActionPermission[] permissions);

        /// <summary>
        /// Deletes the role.
        /// </summary>
        /// <param name="role">The role to delete.</param>
        void DeleteRole(Role role);

        /// <summary>
        /// Deletes the role with the given identifier.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        void DeleteRole(long roleId);
        #endregion
    }
}
