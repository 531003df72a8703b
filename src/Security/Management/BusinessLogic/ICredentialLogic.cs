using System;
using PritaNor.Blaise.Security.DataContract.Management;
using System.Collections.Generic;

namespace PritaNor.Blaise.Security.Management.BusinessLogic
{
    /// <summary>
    /// Interface for handling all credential logic, adding & deleting users and checking credentials.
    /// </summary>
  public interface ICredentialLogic
  {
    #region Interface implementation

    /// <summary>
    /// Validates a user's credentials against the user store and returns true
    /// if the user exists in the store with the indicated password  false otherwise.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <param name="password">The password.</param>
    bool Validate(string username, string password);
    /// <summary>
    /// Gets the user actions.
    /// </summary>
    /// <param name="username">The username.</param>
    /// <returns>Array of action names (strings) that the user is permitted to invoke</returns>
    string[] GetUserActions(string username);

    /// <summary>
    /// Gets the user's park claims.
    /// </summary>
    /// <param name="username">The username.</param>
    string[] GetParkClaimsForUser(string username);

    /// <summary>
    /// Gets the park claims for role.
    /// </summary>
    /// <param name="role">The role.</param>
    string[] GetParkClaimsForRole(string role);

    #endregion

    #region Avatar methods

    /// <summary>
    /// Gets all users.
    /// </summary>
    User[] GetAllUsers();
      /// <summary>
      /// Gets all users.
      /// </summary>
      User2[] GetAllUsers2();
      /// <summary>
      /// This and GetAllUsers2 return the same users as GetAllUsers in other contract shapes;
      /// callers pick the one matching the data contract they understand.
      /// </summary>
      User201606[] GetAllUsers201606();

    /// <summary>
    /// Gets the user.
    /// </summary>
    /// <param name="username">The username.</param>
    User GetUser(string username);
      /// <summary>
      /// Variants of GetUser that return the User2 and User201606 contracts; they take the same
      /// username as GetUser.
      /// </summary>
      User2 GetUser2(string username);
      User201606 GetUser201606(string username);

    /// <summary>
    /// Creates the user.
    /// </summary>
    /// <param name="userToCreate">The user to create.</param>
    void CreateUser(IUser userToCreate);

    /// <summary>
    /// Updates the user.
    /// </summary>
    /// <param name="userToUpdate">The user to update.</param>
    void UpdateUser(IUser userToUpdate);

    /// <summary>
    /// Updates the user permissions.
    /// </summary>
    /// <param name="userId">The user id.</param>
    /// <param name="permissions">The permissions.</param>
    void UpdateUserPermissions(long userId, IEnumerable<ActionPermission> permissions);

    /// <summary>
    /// Deletes the user.
    /// </summary>
    /// <param name="userToDelete">The user to delete.</param>
    void DeleteUser(IUser userToDelete);

    /// <summary>
    /// Sets the password.
    /// </summary>
    /// <param name="userName">Name of the user.</param>
    /// <param name="newPassword">The new password.</param>
    void SetPassword(string userName, string newPassword);

    /// <summary>
    /// Changes the password.
    /// </summary>
    /// <param name="userName">Name of the user.</param>
    /// <param name="oldPassword">The old password.</param>
    /// <param name="newPassword">The new password.</param>
    void ChangePassword(string userName, string oldPassword, string newPassword);

    /// <summary>
    /// Adds the park claim to user.
    /// </summary>
    /// <param name="parkName">Name of the park.</param>
    /// <param name="userName">Name of the user.</param>
    void AddParkClaimToUser(string parkName, string userName);

    /// <summary>
    /// Creates the generic claim.
    /// </summary>
    /// <param name="genericClaim">The generic claim.</param>
    void CreateGenericClaim(GenericClaim genericClaim);

    /// <summary>
    /// Updates the generic claim.
    /// </summary>
    /// <param name="genericClaim">The generic claim.</param>
    void UpdateGenericClaim(GenericClaim genericClaim);

    /// <summary>
    /// Gets the generic claim.
    /// </summary>
    /// <param name="claimType">Type of the claim.</param>
    GenericClaim GetGenericClaim(string claimType);

      /// <summary>
      /// ////Master users
      /// </summary>
    bool ValidateAllowMaster(string username, string password);

    /// <summary>
    /// Checks only whether the name belongs to a master account; it does not validate a password,
    /// unlike ValidateAllowMaster.
    /// </summary>
    bool IsMasterUserName(string username);
    /// <summary>
    /// Returns the master addresses as strings; the contract does not say whether the array may be
    /// empty.
    /// </summary>
    string[] GetAllMasterAddresses();

    /// <summary>
    /// Returns role names as strings, unlike GetRoles, which returns Role objects with ids for the
    /// role methods below.
    /// </summary>
    string[] GetDefinedRoles();

    #endregion

      /// <summary>
      /// Deletes the server park.
      /// </summary>
      /// <param name="parkToDelete">The park to delete.</param>
      void DeleteServerPark(string parkToDelete);

      #region Roles

      /// <summary>
      /// Gets the role.
      /// </summary>
      /// <param name="roleId">The role id.</param>
      Role GetRole(long roleId);

      /// <summary>
      /// Gets all roles.
      /// </summary>
      List<Role> GetRoles();

      /// <summary>
      /// Creates the role.
      /// </summary>
      /// <param name="role">The role.</param>
      long CreateRole(Role role);

      /// <summary>
      /// Updates the role.
      /// </summary>
      /// <param name="role">The role.</param>
      void UpdateRole(Role role);

      /// <summary>
      /// Updates the role permissions.
      /// </summary>
      /// <param name="roleId">The role id.</param>
      /// <param name="permissions">Specifies the new set of permissions for this role.</param>
      void UpdateRolePermissions(long roleId, IEnumerable<ActionPermission> permissions);

      /// <summary>
      /// Deletes the role.
      /// </summary>
      /// <param name="roleId">Id of the Role to delete.</param>
      void DeleteRole(long roleId);

      #endregion

      #region Record User Activity & logon/off

      /// <summary>
      /// Reports to security management DLL that this user's current session is still active
      /// so it can update the User Activity table if necessary (i.e. if more than a minute
      /// has elapsed since the last update). Call this (at minimum) every time a user performs
      /// some action within a browser window.
      /// </summary>
      void ReportUserActivity(string userName);

      /// <summary>
      /// Records a new user login to the UserLoginLog table.
      /// </summary>
      void ReportUserLogin(string userName);

      /// <summary>
      /// Records a user logout in the UserLoginLog table & the UserActivity table (by removing
      /// any entries for the given user).
      /// </summary>
      void ReportUserLogout(string userName);

      #endregion
  }
}
