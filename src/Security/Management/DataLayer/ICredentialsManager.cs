/*
 * Contract for the store of users, passwords, parks, roles, permissions and generic claims, and
 * for recording user activity, logins and logouts. Users are addressed by user name here, but by
 * numeric id in the user-permission methods. Roles are addressed by numeric id, parks by name and
 * claims by claim type. The interface states only signatures, so the meaning of each bool result
 * comes from the implementing class.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Security.Management.DataLayer.DataObjects;

namespace PritaNor.Blaise.Security.Management.DataLayer {
    /// <summary>
    /// Access to the database that stores the users, their credentials, parks, roles, permissions
    /// and claims.
    /// </summary>
    public interface ICredentialsManager {
        bool ValidateUser(String username, String password);
        bool SetPassword(string username, string newPassword);
        bool ChangePassword(string username, string oldPassword, string newPassword);

        User CreateUser(User userToCreate);
        void UpdateUser(User userToUpdate);
        bool DeleteUser(string username);
        User GetUser(string username);
        IList<User> GetAllUsers();

        IList<Park> GetAllParks();
        bool DeleteServerPark(string parkName);

        Role GetRole(long roleId);
        List<Role> GetRoles();
        Role CreateRole(Role roleToCreate);
        /// <summary>
        /// Takes the role together with its permissions; UpdateRolePermissions below takes only the
        /// role's id with the permissions.
        /// </summary>
        void UpdateRole(Role role, IEnumerable<RolePermission> rolePermissions);
        void UpdateRolePermissions(long roleId, IEnumerable<RolePermission> rolePermissions);
        void DeleteRole(long roleId);
        List<RolePermission> GetRolePermissions(long roleId);

        /// <summary>
        /// Keyed by the user's numeric id, not the user name that the user methods above take.
        /// </summary>
        List<UserPermission> GetUserPermissions(long userId);
        void UpdateUserPermissions(long userId, IEnumerable<UserPermission> userPermissions);

        void CreateGenericClaim(GenericClaim claimToCreate);
        void UpdateGenericClaim(GenericClaim claimToUpdate);
        GenericClaim GetGenericClaim(string claimType);

        void ReportUserActivity(string userName);
        void ReportUserLogin(string userName);
        void ReportUserLogout(string userName);
    }
}
