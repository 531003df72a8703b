/*
 * Wraps the security management service so that each service operation opens a new
 * SecurityManagementServiceClient via CreateProxy(Address), runs a single call on it inside
 * ClientCommunicationAction.Using, and passes RefreshTokenAction() from the base class along with
 * it. Operations with a return value declare a local and assign it inside the lambda, then return
 * that local after Using completes. CreateProxy builds the client from the base class's binding
 * and endpoint and attaches a BlaiseClientEndpointBehavior bound to this proxy instance. The
 * static GetAllowedRoles accepts any ISecurityManagementService and keeps only the roles whose
 * actions the given principal may perform.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Security.ClientHelper;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.IServiceContract;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Constants;
using System.Reflection;


namespace PritaNor.Blaise.Security.Management.ClientProxy
{
    /// <summary>
    /// Server, port and tokens come from ServerParkTokenClientProxy, so the operations below hold
    /// no connection state of their own; each call builds and uses its own client.
    /// </summary>
    public class SecurityManagementServiceClientProxy : ServerParkTokenClientProxy, ISecurityManagementService, ISecurityManagementService201603, ISecurityManagementService2013
    {
        #region Implementation of ISecurityManagementService2013

        /// <summary>
        /// Serves as the template for every void operation here: a fresh client per call, one
        /// channel invocation in the lambda, and the token refresh action handed to Using as the
        /// third argument.
        /// </summary>
        public virtual void CreateUser(User userToCreate)
        {
            // RefreshTokenAction() is evaluated on every call, before Using runs, so each
            // invocation receives a newly produced action.
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.CreateUser(userToCreate), RefreshTokenAction());
        }
        #endregion

        #region Implementation of ISecurityManagementService201603

        public void CreateUser2(User2 userToCreate)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.CreateUser2(userToCreate), RefreshTokenAction());
        }
        public void CreateUser201606(User201606 userToCreate)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.CreateUser201606(userToCreate), RefreshTokenAction());
        }
        /// <summary>
        /// Update, remove and password operations follow the same one-client-per-call shape as
        /// CreateUser, differing only in the channel method the lambda invokes.
        /// </summary>
        public virtual void UpdateUser(User userToUpdate)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.UpdateUser(userToUpdate), RefreshTokenAction());
        }
        public void UpdateUser2(User2 userToUpdate)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.UpdateUser2(userToUpdate), RefreshTokenAction());
        }
        public void UpdateUser201606(User201606 userToUpdate)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.UpdateUser201606(userToUpdate), RefreshTokenAction());
        }
        public virtual void RemoveUser(User userToRemove)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.RemoveUser(userToRemove), RefreshTokenAction());
        }
        public void RemoveUser2(User2 userToRemove)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.RemoveUser2(userToRemove), RefreshTokenAction());
        }
        public void RemoveUser201606(User201606 userToRemove)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.RemoveUser201606(userToRemove), RefreshTokenAction());
        }
        public virtual void ChangePassword(string userName, string oldPassword, string newPassword)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.ChangePassword(userName, oldPassword, newPassword), RefreshTokenAction());
        }
        public virtual User2[] GetAllUsers2()
        {
            // Stays null unless the lambda runs and assigns the array returned by the channel, so
            // a caller can receive null as well as an empty array.
            User2[] output = null;
            // The assignment happens inside the lambda because Using is given an action; the
            // captured local is how the result gets back out to this method.
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => output = client.GetAllUsers2(), RefreshTokenAction());

            return output;
        }
        public virtual User201606[] GetAllUsers201606()
        {
            User201606[] output = null;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => output = client.GetAllUsers201606(), RefreshTokenAction());

            return output;
        }
        public virtual User2 GetUser2(string userName)
        {
            // Same capture pattern as GetAllUsers2, for a single user looked up by name; null is
            // returned if no assignment takes place.
            User2 output = null;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => output = client.GetUser2(userName), RefreshTokenAction());

            return output;
        }
        public virtual User201606 GetUser201606(string userName)
        {
            User201606 output = null;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => output = client.GetUser201606(userName), RefreshTokenAction());

            return output;
        }
        public virtual User[] GetAllUsers()
        {
            // The earliest user contract uses the same capture pattern; its element type is User,
            // not User2 or User201606.
            User[] output = null;

            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => output = client.GetAllUsers(), RefreshTokenAction());

            return output;
        }
        
        public virtual string[] GetActionClaimsForUser(string userName)
        {
            // Holds the action claim names returned for the user; it keeps its null initial value
            // if the lambda does not assign it.
            string[] output = null;

            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => output = client.GetActionClaimsForUser(userName), RefreshTokenAction());

            return output;
        }


        /// <summary>
        /// Sends the park name first and the user name second, matching the parameter order of the
        /// client's method.
        /// </summary>
        public virtual void AddParkClaimToUser(string parkName, string userName)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.AddParkClaimToUser(parkName, userName), RefreshTokenAction());
        }

        #endregion

        #region Implementation of ISecurityManagementService201707

        /// <summary>
        /// Returns the generic claim for the specified claimType. When the claim doesn't exist an empty
        /// claim is returned.
        /// </summary>
        /// <param name="claimType">The type of the claim to retrieve</param>
        /// <returns>Returns the generic claim</returns>
        public GenericClaim GetGenericClaim(string claimType)
        {
            // Any empty-claim behaviour described above comes from the service; this local is only
            // null if the lambda never assigns it.
            GenericClaim claim = null;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => claim = client.GetGenericClaim(claimType), RefreshTokenAction());
            return claim;
        }

        /// <summary>
        /// Inserts or updates the generic claim based on the values stored in the claim
        /// </summary>
        /// <param name="claim">the GenericClaim dto</param>
        public void UpsertGenericClaim(GenericClaim claim)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.UpsertGenericClaim(claim), RefreshTokenAction());
        }

        #endregion

        #region Implementation of ISecuritryManagementService201906

        /// <summary>
        /// Remove park from server park collection from repository.
        /// </summary>
        /// <param name="park">Name of the park.</param>
        /// <returns></returns>
        public bool RemoveServerPark(string park)
        {
            // Starts as true, so this method returns true whenever the lambda does not overwrite
            // it with the service's answer.
            bool result = true;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => result = client.RemoveServerPark(park), RefreshTokenAction());
            return result;
        }

        #endregion

        #region Implementation of ISecurityManagementService202001

        /// <summary>
        /// Gets the role.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <returns></returns>
        public Role GetRole(long roleId)
        {
            // Assigned inside the lambda with the role the service returns for roleId; null
            // otherwise.
            Role result = null;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => result = client.GetRole(roleId), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets all roles.
        /// </summary>
        /// <returns></returns>
        public Role[] GetRoles()
        {
            Role[] result = null;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => result = client.GetRoles(), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Create a new role.
        /// </summary>
        /// <param name="role">The role.</param>
        public long CreateRole(Role role)
        {
            // Starts at 0 and is replaced with the identifier the service returns for the newly
            // created role.
            long result = 0;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => result = client.CreateRole(role), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Copy an existing role
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <returns></returns>
        public long CopyRole(long roleId)
        {
            // Receives the identifier the service returns for the copy, which the caller can then
            // pass to GetRole or UpdateRolePermissions; stays 0 if unassigned.
            long result = 0;
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => result = client.CopyRole(roleId), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Update an existing role.
        /// </summary>
        /// <param name="role">The role.</param>
        public void UpdateRole(Role role)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.UpdateRole(role), RefreshTokenAction());
        }

        /// <summary>
        /// Delete a role.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        public void DeleteRole(long roleId)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.DeleteRole(roleId), RefreshTokenAction());
        }

        /// <summary>
        /// Update user permissions
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="permissions">The permissions.</param>
        public void UpdateUserPermissions(long userId, ActionPermission[] permissions)
        {
            // The permissions array is forwarded unchanged; any checks on its contents are left to
            // the service.
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.UpdateUserPermissions(userId, permissions), RefreshTokenAction());
        }

        /// <summary>
        /// Update role permissions
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="permissions">The permissions.</param>
        public void UpdateRolePermissions(long roleId, ActionPermission[] permissions)
        {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.UpdateRolePermissions(roleId, permissions), RefreshTokenAction());
        }


        #endregion

        #region Implementation of ISecurityManagementService202302

        /// <summary>
        /// Login, activity and logout reports each open their own client, so three reports in a row
        /// mean three separate clients.
        /// </summary>
        public void ReportUserLogin(string userName) {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.ReportUserLogin(userName), RefreshTokenAction());
        }
        public void ReportUserActivity(string userName) {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.ReportUserActivity(userName), RefreshTokenAction());
        }
        public void ReportUserLogout(string userName) {
            ClientCommunicationAction.Using<SecurityManagementServiceClient>(CreateProxy(Address), client => client.ReportUserLogout(userName), RefreshTokenAction());
        }

        #endregion

        /// <summary>
        /// Hands only the security management address and tokens to the base class; server and port
        /// are then left to the base class.
        /// </summary>
        public SecurityManagementServiceClientProxy(BlaiseTokens tokens)
            : base(ServiceNames.SecurityManagementAddress, tokens)
        { }
        /// <summary>
        /// Passes string.Empty, the explicit server name and port, and the security management
        /// address to the other base constructor.
        /// </summary>
        public SecurityManagementServiceClientProxy(string serverName, int port, BlaiseTokens tokens)
            : base(string.Empty, serverName, port, ServiceNames.SecurityManagementAddress, tokens)
        { }

        

        /// <summary>
        /// Reports ServicePortKind.Management to the base class through this override; all other
        /// port-related logic belongs to the base class.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.Management;
        }

        /// <summary>
        /// Virtual, so a subclass can substitute the client every operation in this class goes
        /// through; the returned client is handed straight to Using by each caller.
        /// </summary>
        public virtual SecurityManagementServiceClient CreateProxy(string address)
        {
            // Binding and endpoint both come from the base class, so this proxy connects wherever
            // the base class points.
            var binding = this.CreateBinding();
            var endpoint = this.CreateEndpoint();
            var proxy = new SecurityManagementServiceClient(binding, endpoint);
            // The behavior receives this proxy, then is added to the endpoint's Behaviors
            // collection, fetched by reflection through GetDeclaredProperty on the endpoint's
            // runtime type and cast to KeyedCollection<Type, IEndpointBehavior>.
            // GetDeclaredProperty only sees members declared on that exact type. A KeyedCollection
            // rejects a second item with the same key, which is not an issue here because every
            // call adds to a newly created client.
            var behavior = new BlaiseClientEndpointBehavior(this);
            ((KeyedCollection<Type, IEndpointBehavior>)proxy.Endpoint
                .GetType()
                .GetTypeInfo()
                .GetDeclaredProperty("Behaviors")
                .GetValue(proxy.Endpoint))
                    .Add(behavior);
            // The new client returns with the behavior already attached, so any channel calls made
            // on it pass through that behavior.
            return proxy;
        }

        /// <summary>
        /// Returns all allowed roles from the provided service client.
        /// This depends on the provided claims principal (and the included claims).
        /// </summary>
        /// <param name="principal">The user that is currently logged in.</param>
        /// <param name="service">The management service from which to get the rolel</param>
        /// <returns>The roles that are allowed for this user provided in the service</returns>
        public static List<Role> GetAllowedRoles(System.Security.Claims.ClaimsPrincipal principal, ISecurityManagementService service)
        {
            // Roles are added in the order GetRoles returns them, so the output keeps the
            // service's ordering minus any excluded roles.
            List<Role> allowedRoles = new List<Role>();
            // A single service call provides every candidate role; nothing is filtered on the
            // service side here.
            Role[] roles = service.GetRoles();
            foreach (var role in roles)
            {
                // A role counts as allowed by default, so a role with an empty Permissions list is
                // returned to any principal.
                bool isAllowed = true;
                // A principal in the "Master" role skips the permission loop and receives every
                // role the service returned.
                if (!principal.IsInRole("Master"))
                {
                    // Each permission's action is checked with Security.IsActionAllowed; for
                    // example, with permissions for actions A and B where only A is allowed, the
                    // loop reaches B, sets isAllowed to false and stops, and the role is excluded.
                    foreach (var permission in role.Permissions)
                    {
                        if (!Security.IsActionAllowed(principal, permission.Action))
                        {
                            isAllowed = false;
                            // Exits at the first disallowed action, since one failure is enough to
                            // exclude the role.
                            break;
                        }
                    }
                }
                if (isAllowed) allowedRoles.Add(role);
            }
            return allowedRoles;
        }
    }
}
