using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.IServiceContract;

namespace PritaNor.Blaise.Security.Management.ClientProxy
{
    /// <summary>
    /// Thin pass-through over the WCF channel. Every member forwards its arguments unchanged and
    /// adds no validation, retry or token handling, so faults and communication exceptions from the
    /// service reach the caller as thrown. The proxy class builds a new instance of this client for
    /// every operation.
    /// </summary>
    public class SecurityManagementServiceClient : ClientBase<ISecurityManagementService>, ISecurityManagementService, ISecurityManagementService201603, ISecurityManagementService2013
    {
        #region Constructor

        /// <summary>
        /// Binding and address are supplied in code. The proxy class builds its clients this way.
        /// </summary>
        public SecurityManagementServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Reads binding and address from the named endpoint configuration instead of taking them
        /// in code.
        /// </summary>
        public SecurityManagementServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        #endregion Constructor

        #region Implementation of ISecurityManagementService2013

        public virtual void CreateUser(User userToCreate)
        {
            // ClientBase creates Channel on first access, and later calls on the same instance
            // reuse it.
            Channel.CreateUser(userToCreate);
        }

        public virtual void UpdateUser(User userToUpdate)
        {
            Channel.UpdateUser(userToUpdate);
        }

        public virtual void RemoveUser(User userToRemove)
        {
            Channel.RemoveUser(userToRemove);
        }

        public virtual void ChangePassword(string userName, string oldPassword, string newPassword)
        {
            Channel.ChangePassword(userName, oldPassword, newPassword);
        }

        public virtual User[] GetAllUsers()
        {
            return Channel.GetAllUsers();
        }

        public virtual string[] GetActionClaimsForUser(string userName)
        {
            return Channel.GetActionClaimsForUser(userName);
        }

        public virtual void AddParkClaimToUser(string parkName, string userName)
        {
            Channel.AddParkClaimToUser(parkName, userName);
        }

        #endregion

        #region Implementation of ISecurityManagementService201603

        /// <summary>
        /// Create a new user with given info data from specified userToCreate
        /// </summary>
        public void CreateUser2(User2 userToCreate)
        {
            // Takes User2, not User. Each user type (User, User2, User201606) has its own create,
            // update, remove and read operations.
            Channel.CreateUser2(userToCreate);
        }

        /// <summary>
        /// Updates user account with  info data from specified userToUpdate
        /// </summary>
        public void UpdateUser2(User2 userToUpdate)
        {
            Channel.UpdateUser2(userToUpdate);
        }

        /// <summary>
        /// Removes user account with given user name
        /// </summary>
        public void RemoveUser2(User2 userToRemove)
        {
            Channel.RemoveUser2(userToRemove);
        }

        /// <summary>
        /// Returns all user accounts available on server
        /// </summary>
        /// <returns>Array of all user accounts.</returns>
        public User2[] GetAllUsers2()
        {
            return Channel.GetAllUsers2();
        }

        /// <summary>
        /// Returns user info and permissions for user with specified userName
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <returns>User account data.</returns>
        public User2 GetUser2(string userName)
        {
            return Channel.GetUser2(userName);
        }

        #endregion

        #region Implementation of ISecurityManagementService201606

        /// <summary>
        /// Create a new user with given info data from specified userToCreate
        /// </summary>
        public void CreateUser201606(User201606 userToCreate)
        {
            Channel.CreateUser201606(userToCreate);
        }

        /// <summary>
        /// Updates user account with  info data from specified userToUpdate
        /// </summary>
        public void UpdateUser201606(User201606 userToUpdate)
        {
            Channel.UpdateUser201606(userToUpdate);
        }

        /// <summary>
        /// Removes user account with given user name
        /// </summary>
        public void RemoveUser201606(User201606 userToRemove)
        {
            Channel.RemoveUser201606(userToRemove);
        }

        /// <summary>
        /// Returns all user accounts available on server
        /// </summary>
        /// <returns>Array of all user accounts.</returns>
        public User201606[] GetAllUsers201606()
        {
            return Channel.GetAllUsers201606();
        }

        /// <summary>
        /// Returns user info and permissions for user with specified userName
        /// </summary>
        public User201606 GetUser201606(string userName)
        {
            return Channel.GetUser201606(userName);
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
            return Channel.GetGenericClaim(claimType);
        }
        
        /// <summary>
        /// Inserts or updates the generic claim based on the values stored in the claim
        /// </summary>
        /// <param name="claim">the GenericClaim dto</param>
        public void UpsertGenericClaim(GenericClaim claim)
        {
            Channel.UpsertGenericClaim(claim);
        }

        #endregion


        #region Implementation of ISecurityManagementService201906

        /// <summary>
        /// Remove park from server park collection from repository.
        /// </summary>
        /// <param name="parkName">Name of the park.</param>
        /// <returns></returns>
        public bool RemoveServerPark(string parkName)
        {
            // The flag is whatever the service returns and is passed on unchanged.
            return Channel.RemoveServerPark(parkName);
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
            return Channel.GetRole(roleId);
        }

        /// <summary>
        /// Gets all roles.
        /// </summary>
        /// <returns></returns>
        public Role[] GetRoles()
        {
            return Channel.GetRoles();
        }

        /// <summary>
        /// Create a new role.
        /// </summary>
        /// <param name="role">The role.</param>
        public long CreateRole(Role role)
        {
            // Returns the long sent back by the service. CopyRole likewise returns a long rather
            // than the copied Role.
            return Channel.CreateRole(role);
        }

        /// <summary>
        /// Copies the role.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <returns></returns>
        public long CopyRole(long roleId)
        {
            return Channel.CopyRole(roleId);
        }
        
        /// <summary>
        /// Update an existing role.
        /// </summary>
        /// <param name="role">The role.</param>
        public void UpdateRole(Role role)
        {
            Channel.UpdateRole(role);
        }

        /// <summary>
        /// Delete a role.
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        public void DeleteRole(long roleId)
        {
            Channel.DeleteRole(roleId);
        }

        /// <summary>
        /// Update the permissions for a user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="permissions">The permissions.</param>
        public void UpdateUserPermissions(long userId, ActionPermission[] permissions)
        {
            Channel.UpdateUserPermissions(userId, permissions);
        }

        /// <summary>
        /// Update the permissions for a role
        /// </summary>
        /// <param name="roleId">The role identifier.</param>
        /// <param name="permissions">The permissions.</param>
        public void UpdateRolePermissions(long roleId, ActionPermission[] permissions)
        {
            Channel.UpdateRolePermissions(roleId, permissions);
        }
        #endregion

        #region Implementation of ISecurityManagementService202302

        public void ReportUserLogin(string userName) {
            // Login, logout and activity reports carry only the user name. No time is sent, so any
            // time recorded for them comes from the service side.
            Channel.ReportUserLogin(userName);
        }
        public void ReportUserLogout(string userName) {
            Channel.ReportUserLogout(userName);
        }

        public void ReportUserActivity(string userName) {
            Channel.ReportUserActivity(userName);
        }

        #endregion
    }
}
