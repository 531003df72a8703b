namespace PritaNor.Blaise.Security.Management.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Text.RegularExpressions;
  using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
  using PritaNor.Blaise.Security.DataContract.Management;
  using PritaNor.Blaise.Security.Management.DataLayer;
  using PritaNor.Blaise.Shared.AssemblyConfiguration;
  using PritaNor.Blaise.Administer.DataContract.Deploy;
  using DataObjects = PritaNor.Blaise.Security.Management.DataLayer.DataObjects;

  /// <summary>
  /// Business logic for managing credentials
  /// </summary>
  public class CredentialLogic : ICredentialLogic
  {
    #region public Properties

    /// <summary>
    /// Gets or sets path to the database file.
    /// </summary>
    public static string DatabaseFile { get; set; }

    /// <summary>
    /// Gets the name of the master user.
    /// </summary>
    public static string MasterUserName { get; set; }

    #endregion public Properties

    /// <summary>
    /// Gets the calling assembly.
    /// </summary>
    public virtual Assembly CallingAssembly
    {
      get
      {
        return Assembly.GetEntryAssembly();
      }
    }

    /// <summary>
    /// Gets the default instance of the ConfigurationFileReader class
    /// </summary>
    public virtual IConfigurationFileReader CreateConfigurationFileReader()
    {
      return new ConfigurationFileReader(CallingAssembly);
    }

    /// <summary>
    /// Gets the path of the database to use
    /// </summary>
    public virtual string GetDataBaseFile()
    {
      // A static DatabaseFile overrides the configuration for every instance. The configured path
      // is DeployFolder/Settings/CredentialDatabase.
      if (!string.IsNullOrEmpty(DatabaseFile))
      {
        return DatabaseFile;
      }
      
      IConfigurationFileReader configLoader = this.CreateConfigurationFileReader();
      var deployFolder = Path.Combine(configLoader.GetAppSettingsValue("DeployFolder"), "Settings");
      var dataBaseFile = configLoader.GetAppSettingsValue("CredentialDatabase");
      return Path.Combine(deployFolder, dataBaseFile);
    }

    /// <summary>
    /// Gets the name of the Master user from the configuration file
    /// </summary>
    public virtual string GetMasterUserName()
    {
      // A static MasterUserName overrides the configured value for every instance.
      if (!string.IsNullOrEmpty(MasterUserName))
      {
        return MasterUserName;
      }

      IConfigurationFileReader configLoader = this.CreateConfigurationFileReader();
      return configLoader.GetAppSettingsValue("MasterUserName");
    }

    /// <summary>
    /// Checks if the given password matches the password for the master user
    /// </summary>
    public virtual bool IsMasterPassword(string password)
    {
      if (password == null)
      {
        return false;
      }

      IConfigurationFileReader configLoader = this.CreateConfigurationFileReader();
      var masterPwd = configLoader.GetAppSettingsValue("MasterPassword");
      // The configured master password is passed through Security.Crypt before comparing, so the
      // caller must supply the password in that same transformed form. The comparison is ordinal
      // and case-sensitive.
      var cryptedMasterPassword = Security.Crypt(masterPwd, false);
      return password.Equals(cryptedMasterPassword);
    }

    /// <summary>
    /// Instantiates the CredentialsManager
    /// </summary>
    public virtual ICredentialsManager CreateManager(bool connect = true)
    {
      // When the database file does not exist yet, the manager is told to create it. The directory
      // is made first because the manager is given only the file path.
      bool createDb = false;
      var dbFile = this.GetDataBaseFile();
      if (!File.Exists(dbFile))
      {
        var directory = Path.GetDirectoryName(dbFile);
        if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
        {
          Directory.CreateDirectory(directory);
        }

        createDb = true;
      }

      return new CredentialsManager(dbFile, createDb, connect);
    }

    /// <summary>
    /// Validates a given user & password.
    /// </summary>
    /// <returns>true if the given user and password are valid</returns>
    public virtual bool Validate(string username, string password)
    {
      if (string.IsNullOrEmpty(username))
      {
        return false;
      }

      // CreateManager(false) still creates the settings directory when the file is missing, so a
      // plain validation can have that side effect on disk.
      var manager = this.CreateManager(false);
      return manager.ValidateUser(username, password);
    }

    /// <summary>
    /// Validates a given user & password. For the username, an exception is made for the master username.
    /// For the master username, the master password is checked
    /// </summary>
    /// <returns>true if the given user and password are valid</returns>
    public virtual bool ValidateAllowMaster(string username, string password)
    {
      // The master account never touches the credential database. It is validated only against the
      // configured password, so it works even when no database file exists.
      if (this.IsMasterUserName(username))
      {
        return this.IsMasterPassword(password);
      }

      return this.Validate(username, password);
    }

    /// <summary>
    /// Checks if the given username matches the configured master username/>
    /// </summary>
    /// <returns>true if the given username is the master username</returns>
    public virtual bool IsMasterUserName(string username)
    {
      if (string.IsNullOrEmpty(username))
      {
        return false;
      }

      string masterUserName = this.GetMasterUserName();
      // The match ignores case, so "ADMIN" and "admin" are the same master name.
      return username.Equals(masterUserName, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Convert from Data Object class to Client Object class
    /// </summary>
    /// <returns>Instance of the Client Object</returns>
    public static User Convert(DataObjects.User usr)
    {
      var result = new User
      {
        Name = usr.Name,
        Description = usr.Description,
        ServerParks = usr.ServerParks,
        Roles = new string[0],
      };

      if (usr.Roles != null)
      {
        // Roles come from a comma-joined string. An empty stored string yields one empty role
        // name, not an empty array.
        result.Roles = usr.Roles.Split(',');
      }

      return result;
    }

    /// <summary>
    /// Convert from Data Object class to Client Object class
    /// </summary>
    /// <returns>Instance of the Client Object</returns>
    public static User2 Convert2(DataObjects.User usr)
    {
      var claimsSerializer = new UserSettingsSerializer<IdentityClaim[]>();
      var result = new User2
      {
        Name = usr.Name,
        Description = usr.Description,
        ServerParks = usr.ServerParks,
        Roles = new string[0],
        Claims = claimsSerializer.Deserialize(usr.Claims),
      };

      if (usr.Roles != null)
      {
        result.Roles = usr.Roles.Split(',');
      }

      return result;
    }

    /// <summary>
    /// Convert from Data Object class to Client Object class
    /// </summary>
    /// <returns>Instance of the Client Object</returns>
    public static User201606 Convert201606(DataObjects.User usr, IEnumerable<DataObjects.UserPermission> userPermissions)
    {
      var claimsSerializer = new UserSettingsSerializer<IdentityClaim[]>();
      var preferencesSerializer = new UserSettingsSerializer<UserPreference[]>();

      var result = new User201606
      {
        Name = usr.Name,
        Description = usr.Description,
        ServerParks = usr.ServerParks,
        Roles = new string[0],
        Claims = claimsSerializer.Deserialize(usr.Claims),
        Preferences = preferencesSerializer.Deserialize(usr.Preferences),
        RoleId = usr.RoleId,
        LastLogin = usr.LastLogin,
        LastLogout = usr.LastLogout,
        LastActivity = usr.LastActivity,
      };

      if (usr.Roles != null)
      {
        result.Roles = usr.Roles.Split(',');
      }

      var actionPermissions = new List<ActionPermission>();
      // userPermissions must not be null.
      foreach (var dataObjectPermission in userPermissions)
      {
        actionPermissions.Add(new ActionPermission { Action = dataObjectPermission.Action, Permission = (int)dataObjectPermission.Permission });
      }

      result.Permissions = actionPermissions.ToArray();
      return result;
    }

    /// <summary>
    /// Convert from Data Object class to Client Object class
    /// </summary>
    /// <returns>Instance of the Client Object</returns>
    public static GenericClaim Convert(DataObjects.GenericClaim dataObjectClaim)
    {
      // Null passes through unchanged, so GetGenericClaim returns null for an unknown claim type.
      if (dataObjectClaim == null)
      {
          return null;
      }

      return new GenericClaim() { ClaimType = dataObjectClaim.ClaimType, Definition = dataObjectClaim.Definition };
    }

    /// <summary>
    /// Apply changes of a client object to the fields of a Data Object
    /// </summary>
    /// <param name="original">The original Data Object where changes are to be applied</param>
    /// <param name="changes">The client object that contains the changes</param>
    /// <returns>A new Data Object that reflects the changes</returns>
    public static DataObjects.User ApplyChanges(DataObjects.User original, IUser changes)
    {
      // Name, Id, Password and Salt are always taken from the stored user. An update can therefore
      // never rename a user or change the password.
      var updated = new DataObjects.User
      {
        Id = original.Id,
        Name = original.Name,
        Description = changes.Description,
        Roles = string.Join(",", changes.Roles),
        ServerParks = changes.ServerParks,
        Password = original.Password,
        Salt = original.Salt,
        Claims = original.Claims,
        Preferences = original.Preferences,
        RoleId = original.RoleId,
        LastLogin = original.LastLogin,
        LastLogout = original.LastLogout,
        LastActivity = original.LastActivity,
      };

      // update claim when it is a user2 command
      if (changes is IUser2)
      {
          var ch2 = changes as IUser2;
          // A null Claims or Preferences keeps the stored value. An IUser201606 always overwrites
          // the three timestamps, even with null.
          if (ch2.Claims != null)
          {
              var claimsSerializer = new UserSettingsSerializer<IdentityClaim[]>();
              updated.Claims = claimsSerializer.Serialize(ch2.Claims);
          }
      }

      // update some property for user201606
      if (changes is IUser201606)
      {
        var change201606 = changes as IUser201606;
        if (change201606.Preferences != null)
        {
          var preferencesSerializer = new UserSettingsSerializer<UserPreference[]>();
          updated.Preferences = preferencesSerializer.Serialize(change201606.Preferences);
        }

        // A null RoleId keeps the stored role, so this path cannot clear a role assignment.
        if (change201606.RoleId.HasValue)
        {
          updated.RoleId = (int)change201606.RoleId.Value;
        }

        updated.LastLogin = change201606.LastLogin;
        updated.LastLogout = change201606.LastLogout;
        updated.LastActivity = change201606.LastActivity;
      }

      return updated;
    }

    /// <summary>
    /// Get all users from the data store
    /// </summary>
    /// <returns>Array of the users</returns>
    public DataContract.Management.User[] GetAllUsers()
    {
      var mgr = this.CreateManager(false);
      return mgr.GetAllUsers().Select(x => Convert(x)).ToArray();
    }

    /// <summary>
    /// Get all users from the data store
    /// </summary>
    /// <returns>Array of the users</returns>
    public User2[] GetAllUsers2()
    {
      var mgr = this.CreateManager(false);
      return mgr.GetAllUsers().Select(x => Convert2(x)).ToArray();
    }

    /// <summary>
    /// Get all users from the data store
    /// </summary>
    /// <returns>Array of the users</returns>
    public User201606[] GetAllUsers201606()
    {
      var mgr = this.CreateManager(false);
      IList<DataObjects.User> users = mgr.GetAllUsers();
      List<User201606> clientUsers = new List<User201606>();
      foreach (var dataObjectUser in users)
      {
        var permissions = mgr.GetUserPermissions(dataObjectUser.Id);
        clientUsers.Add(Convert201606(dataObjectUser, permissions));
      }

      return clientUsers.ToArray();
    }

    /// <summary>
    /// Get the user with the given username
    /// </summary>
    /// <param name="username">the username to search for</param>
    /// <returns>The user object</returns>
    public User GetUser(string username)
    {
      User result = null;

      var mgr = this.CreateManager(false);
      var user = mgr.GetUser(username);
      if (user != null)
      {
        result = Convert(user);
      }

      return result;
    }

    /// <summary>
    /// Get the user with the given username
    /// </summary>
    /// <param name="username">the username to search for</param>
    /// <returns>The user object</returns>
    public User2 GetUser2(string username)
    {
      User2 result = null;

      var mgr = this.CreateManager(false);
      var user = mgr.GetUser(username);
      if (user != null)
      {
        result = Convert2(user);
      }

      return result;
    }

    /// <summary>
    /// Get the user with the given username
    /// </summary>
    /// <param name="username">the username to search for</param>
    /// <returns>The user object</returns>
    public User201606 GetUser201606(string username)
    {
      User201606 result = null;

      var mgr = this.CreateManager(false);
      var user = mgr.GetUser(username);
      if (user != null)
      {
        var permissions = mgr.GetUserPermissions(user.Id);
        result = Convert201606(user, permissions);
      }

      return result;
    }

    /// <summary>
    /// Get all the actions which are allowed by this user.
    /// This is the user's role when one is set, minus the denials and plus the permissions 
    /// </summary>
    /// <param name="userName">The name of the user for which to get the actions</param>
    /// <returns>a string array of actions</returns>
    public virtual string[] GetUserActions(string userName)
    {
      var result = new List<string>();

      var user = GetUser201606(userName);

      // Assumes the user exists: GetUser201606 returns null for an unknown name, so an unknown
      // name fails on this line.
      if (user.RoleId.HasValue)
      {
        var rol = GetRole(user.RoleId.Value);
        if ((rol != null) && (rol.Permissions != null))
        {
          // Only role entries equal to Allow contribute. Any other value on a role is treated the
          // same as no entry.
          var roleAllowedPermissions = rol.Permissions.Where(per => per.Permission == (int)ActionPermissionBitVal.Allow);

          if (roleAllowedPermissions.Any())
          {
            result.AddRange(roleAllowedPermissions.Select(p => p.Action));
          }
        }
      }

      if (user.Permissions != null)
      {
        foreach (ActionPermission userPermission in user.Permissions)
        {
          // A user-level entry overrides the role. An action the role allows can only be removed
          // here by Deny, and an action the role lacks can only be added by Allow. Other
          // permission values change nothing.
          if (result.Contains(userPermission.Action))
          {
            // when the role collection already contains this action, we can only still deny it.
            if (userPermission.Permission == (int)ActionPermissionBitVal.Deny)
            {
              result.Remove(userPermission.Action);
            }
          }
          else
          {
            // when the role collection does not contain this action, we only still need to include it when it is added here.
            if (userPermission.Permission == (int)ActionPermissionBitVal.Allow)
            {
              result.Add(userPermission.Action);
            }
          }
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Get all the Park Claims for the user with the given username
    /// </summary>
    /// <param name="username">the username to obtain park claims for</param>
    /// <returns>A list of names of the park claims when found, and otherwise an empty list</returns>
    public virtual string[] GetParkClaimsForUser(string username)
    {
      if (!string.IsNullOrEmpty(username))
      {
        // "<InternalUser>" never gets park claims from here. The master user gets every defined
        // park instead of a stored list.
        if (!username.Equals("<InternalUser>", StringComparison.InvariantCultureIgnoreCase))
        {
          string masterUserName = this.GetMasterUserName();
          // This uses invariant-culture case folding, while IsMasterUserName uses ordinal. The two
          // can disagree on some non-ASCII names.
          if (!username.Equals(masterUserName, StringComparison.InvariantCultureIgnoreCase))
          {
            var mgr = this.CreateManager(false);
            var user = mgr.GetUser(username);
            if (user != null)
            {
              return user.ServerParks;
            }
          }
          else
          {
            // The master branch connects (CreateManager() with connect true), unlike the lookup
            // branch for ordinary users.
            var mgr = this.CreateManager();

            // get all definitions         
            return mgr.GetAllParks().Select(x => x.Name).ToArray();
          }
        }
      }

      // Empty, internal and unknown names all yield an empty array rather than null.
      return new string[0];
    }

    /// <summary>
    /// Gets all the Park Claims
    /// </summary>
    /// <param name="role">the role of the user to get park claims for</param>
    /// <returns>A list of names of the park claims when found, and otherwise an empty list</returns>
    public virtual string[] GetParkClaimsForRole(string role)
    {
      var result = new string[0];
      // Only the exact, case-sensitive role name "Master" receives all parks. Every other role
      // gets an empty array.
      if (role == "Master")
      {
        result = new List<string>(new ServerParkDefinitionLogic().ReadAllServerParkDefinitions().Select(p => p.Name)).ToArray();
      }

      return result;
    }

    /// <summary>
    /// Get the name of all defined masters   
    /// </summary>
    /// <returns>A list of names of master addresses</returns>
    public virtual string[] GetAllMasterAddresses()
    {
      var parks = new ServerParkDefinitionLogic().ReadAllServerParkDefinitions2();
      if (parks == null)
      {
        return new string[0];
      }

      // Duplicate master addresses are collapsed case-insensitively. The first spelling
      // encountered is kept.
      return parks.Select(x => x.MasterAddress).Distinct(StringComparer.InvariantCultureIgnoreCase).ToArray();
    }

    /// <summary>
    /// Get the name of all defined roles   
    /// </summary>
    /// <returns>A list of names of roles</returns>
    public virtual string[] GetDefinedRoles()
    {
      var roles = new ServerParkDefinitionLogic().ReadDefinedRoles();
      if (roles == null)
      {
        return new string[0];
      }

      return roles.Select(x => x.Name).ToArray();
    }

    /// <summary>
    /// Creates a new user
    /// </summary>
    public void CreateUser(IUser userToCreate)
    {
      if (userToCreate == null) throw new ArgumentNullException("userToCreate");

      var user = new DataObjects.User
      {
        Name = userToCreate.Name,
        Password = userToCreate.Password,
        Description = userToCreate.Description,
        Roles = string.Join(",", userToCreate.Roles ?? new string[] { }),
        ServerParks = userToCreate.ServerParks
      };

      if (userToCreate is IUser2)
      {
        var claimsSerializer = new UserSettingsSerializer<IdentityClaim[]>();
        // Claims are serialized even when null. What the serializer stores for null is up to the
        // serializer.
        user.Claims = claimsSerializer.Serialize((userToCreate as IUser2).Claims);
      }

      var permissions = new List<DataObjects.UserPermission>();
      if (userToCreate is IUser201606)
      {
        var user201606 = userToCreate as IUser201606;

        if (user201606.RoleId.HasValue)
        {
          user.RoleId = (int)user201606.RoleId.Value;
        }

        user.LastActivity = user201606.LastActivity;
        user.LastLogin = user201606.LastLogin;
        user.LastLogout = user201606.LastLogout;

        if (user201606.Preferences != null)
        {
          var preferencesSerializer = new UserSettingsSerializer<UserPreference[]>();
          user.Preferences = preferencesSerializer.Serialize(user201606.Preferences);
        }
        
        if (user201606.Permissions != null)
        {
          foreach (ActionPermission permission in user201606.Permissions)
          {
              permissions.Add(new DataObjects.UserPermission { Action = permission.Action, Permission = permission.Permission });
          }
        }
      }

      // The name checks run after the data objects are built, but before anything is written. A
      // rejected name therefore leaves the store untouched.
      if (string.IsNullOrEmpty(userToCreate.Name))
      {
          throw new ApplicationException("Username is required");
      }

      // The duplicate check goes through GetUser201606, so it matches only whatever the manager's
      // GetUser treats as the same name.
      if (this.GetUser201606(userToCreate.Name) != null)
      {
          throw new ApplicationException(string.Format("Username '{0}' already exists.", userToCreate.Name));
      }

      if (this.IsMasterUserName(userToCreate.Name))
      {
          throw new ApplicationException("This is a restricted username");
      }

      if (userToCreate.Name.Equals("<InternalUser>", StringComparison.OrdinalIgnoreCase))
      {
          throw new ApplicationException("This is a restricted username");
      }

      // The name must be one or more ASCII letters, digits, underscores or dashes. For example
      // "field_user-2" passes, and "field user" or "jörg" fail.
      const string AllowedUserNameCharacters = "^[a-zA-Z0-9_-]+$";
      if (!Regex.IsMatch(userToCreate.Name, AllowedUserNameCharacters))
      {
          throw new ApplicationException("Only alphanumeric characters, underscores and dashes allowed in username.");
      }

      var mgr = this.CreateManager();
      var newUser = mgr.CreateUser(user);
      // Permissions are stored after the user, because they need the Id the manager assigns on
      // creation.
      mgr.UpdateUserPermissions(newUser.Id, permissions);
    }

    /// <summary>
    /// Updates a user with changes
    /// </summary>
    public void UpdateUser(IUser userToUpdate)
    {
      var mgr = this.CreateManager();
      // The user must exist. A null from GetUser makes ApplyChanges fail before anything is
      // written.
      var dataObjectUser = mgr.GetUser(userToUpdate.Name);
      var changedUser = ApplyChanges(dataObjectUser, userToUpdate);

      // Do the permissions
      if (userToUpdate is IUser201606)
      {
          var user201606 = userToUpdate as IUser201606;
          // Permissions are replaced before the user row itself is updated. If UpdateUser then
          // fails, the new permissions remain.
          this.UpdateUserPermissions(dataObjectUser.Id, user201606.Permissions);
      }
      
      mgr.UpdateUser(changedUser);
    }

    /// <summary>
    /// Update User permissions
    /// </summary>
    public void UpdateUserPermissions(long userId, IEnumerable<ActionPermission> permissions)
    {
      var mgr = this.CreateManager();
      List<DataObjects.UserPermission> dataUserPermissions = new List<DataObjects.UserPermission>();
      // A null permission list still calls the manager, with an empty list.
      if (permissions != null)
      {
        foreach (ActionPermission permission in permissions)
        {
          dataUserPermissions.Add(new DataObjects.UserPermission { UserId = userId, Action = permission.Action, Permission = permission.Permission });
        }
      }

      mgr.UpdateUserPermissions(userId, dataUserPermissions);
    }

    /// <summary>
    /// Deletes a user
    /// </summary>
    public void DeleteUser(IUser userToDelete)
    {
      var mgr = this.CreateManager();
      // A false result from the manager is reported as a missing user.
      if (!mgr.DeleteUser(userToDelete.Name))
      {
        throw new ApplicationException(string.Format("User with name {0} not found", userToDelete.Name));
      }
    }

    /// <summary>
    /// Sets the password of a user
    /// Only for the administrative users.
    /// </summary>
    public void SetPassword(string username, string newPassword)
    {
      var mgr = this.CreateManager();
      mgr.SetPassword(username, newPassword);
    }

    /// <summary>
    /// Changes the password of a user
    /// </summary>
    public void ChangePassword(string userName, string oldPassword, string newPassword)
    {
      var mgr = this.CreateManager();
      mgr.ChangePassword(userName, oldPassword, newPassword);
    }

    /// <summary>
    /// Adds a given server park claim to a given user
    /// </summary>
    public void AddParkClaimToUser(string parkName, string userName)
    {
      var mgr = this.CreateManager();
      var user = mgr.GetUser(userName);
      if (user != null)
      {
        // Union keeps each park once, so adding a park the user already has changes nothing. An
        // unknown user is silently ignored.
        user.ServerParks = user.ServerParks.Union(new[] { parkName }).ToArray();
        mgr.UpdateUser(user);
      }
    }

    /// <summary>
    /// Deletes a server park
    /// </summary>
    public void DeleteServerPark(string parkToDelete)
    {
      var mgr = this.CreateManager();
      // A false result from the manager is reported as a missing park.
      if (!mgr.DeleteServerPark(parkToDelete))
      {
        throw new ApplicationException(string.Format("Park with name {0} not found", parkToDelete));
      }
    }

    /// <summary>
    /// Create a new generic claim
    /// </summary>
    /// <param name="genericClaim">the generic claim too create</param>
    public void CreateGenericClaim(GenericClaim genericClaim)
    {
      var newClaim = new DataObjects.GenericClaim
      {
        ClaimType = genericClaim.ClaimType,
        Definition = genericClaim.Definition
      };

      var mgr = this.CreateManager();
      mgr.CreateGenericClaim(newClaim);
    }

    /// <summary>
    /// Updates the generic claim
    /// </summary>
    /// <param name="genericClaim">the generic claim to update</param>
    public void UpdateGenericClaim(GenericClaim genericClaim)
    {
      var dataClaim = new DataObjects.GenericClaim
      {
        ClaimType = genericClaim.ClaimType,
        Definition = genericClaim.Definition
      };

      var mgr = this.CreateManager();
      mgr.UpdateGenericClaim(dataClaim);
    }

    /// <summary>
    /// Get the GenericClaim object with the given claimtype
    /// </summary>
    /// <param name="claimType">the claim type to query</param>
    /// <returns>The generic claim</returns>
    public GenericClaim GetGenericClaim(string claimType)
    {
      var mgr = this.CreateManager();
      var dataObjectClaim = mgr.GetGenericClaim(claimType);
      return Convert(dataObjectClaim);
    }

    /// <summary>
    /// Convert dataobject for a role to client object
    /// </summary>
    public static Role Convert(DataObjects.Role role, IEnumerable<DataObjects.RolePermission> permissions)
    {
      Role roleCopy = new Role
      {
        Id = role.Id,
        Name = role.Name,
        Description = role.Description,
      };

      List<ActionPermission> actionPermissions = new List<ActionPermission>();
      foreach (DataObjects.RolePermission permission in permissions)
      {
        actionPermissions.Add(new ActionPermission { Action = permission.Action, Permission = (int)permission.Permission });
      }

      roleCopy.Permissions = actionPermissions.ToArray();
      return roleCopy;
    }

    /// <summary>
    /// Creats a new role
    /// </summary>
    public long CreateRole(Role role)
    {
        var mgr = this.CreateManager();
        // Role names must be unique ignoring case. Role.Name must not be null, because Equals is
        // called on it.
        if (mgr.GetRoles().Any(existingRole => role.Name.Equals(existingRole.Name, StringComparison.OrdinalIgnoreCase)))
        {
            throw new ApplicationException(string.Format("Role name {0} already exists.", role.Name)); 
        }

        var newRole = new DataObjects.Role { Name = role.Name, Description = role.Description };
        var dataRole = mgr.CreateRole(newRole);
        // The new Id is written back into the caller's Role object before UpdateRole runs.
        // UpdateRole needs it to link the permissions.
        role.Id = dataRole.Id;

        // Call this procedure to create the permissions as well
        this.UpdateRole(role);
        return role.Id;
    }

    /// <summary>
    /// Updates a role
    /// </summary>
    public void UpdateRole(Role role)
    {
      var mgr = this.CreateManager();
      var dataObjectRole = new DataObjects.Role { Id = role.Id, Name = role.Name, Description = role.Description };
      List<DataObjects.RolePermission> permissions = new List<DataObjects.RolePermission>();
      // A null Permissions array throws here, which also happens when CreateRole calls this
      // method.
      foreach (ActionPermission permission in role.Permissions)
      {
        permissions.Add(new DataObjects.RolePermission { RoleId = role.Id, Action = permission.Action, Permission = permission.Permission });
      }

      mgr.UpdateRole(dataObjectRole, permissions);
    }

    /// <summary>
    /// Update role permissions
    /// </summary>
    public void UpdateRolePermissions(long roleId, IEnumerable<ActionPermission> permissions)
    {
      var mgr = this.CreateManager();
      List<DataObjects.RolePermission> dataRolePermissions = new List<DataObjects.RolePermission>();
      // Null permissions throw here, unlike UpdateUserPermissions, which accepts null.
      foreach (ActionPermission permission in permissions)
      {
          dataRolePermissions.Add(new DataObjects.RolePermission { RoleId = roleId, Action = permission.Action, Permission = permission.Permission });
      }

      mgr.UpdateRolePermissions(roleId, dataRolePermissions);
    }

    /// <summary>
    /// Gets a role by its ID
    /// </summary>
    public Role GetRole(long roleId)
    {
      var mgr = this.CreateManager();
      var dataRole = mgr.GetRole(roleId);
      if (dataRole == null)
      {
          return null;
      }

      var rolePermissions = mgr.GetRolePermissions(roleId);
      return Convert(dataRole, rolePermissions);
    }

    /// <summary>
    /// Get a list of all roles
    /// </summary>
    public List<Role> GetRoles()
    {
        List<long> roleIdList = new List<long>();
        var mgr = this.CreateManager();
        var roles = mgr.GetRoles();
        foreach (var role in roles.Select(r => r.Id))
        {
            roleIdList.Add(role);
        }

        // Each role is loaded again by Id to attach its permissions, costing one manager per role.
        // The result is sorted by name.
        return roleIdList.Select(id => this.GetRole(id)).ToList().OrderBy(r => r.Name).ToList();
    }

    /// <summary>
    /// Deletes a role
    /// </summary>
    public void DeleteRole(long roleId)
    {
      var mgr = this.CreateManager();
      mgr.DeleteRole(roleId);
    }

    /// <summary>
    /// Reports to the server that a user is present (idle or active) to prevent logging out
    /// </summary>
    public void ReportUserActivity(string userName)
    {
        var mgr = this.CreateManager();
        mgr.ReportUserActivity(userName);
    }

    /// <summary>
    /// Reports a user login to the server
    /// </summary>
    public void ReportUserLogin(string userName)
    {
        var mgr = this.CreateManager();
        mgr.ReportUserLogin(userName);
    }

    /// <summary>
    /// Reports a user logout to the server
    /// </summary>
    public void ReportUserLogout(string userName)
    {
        var mgr = this.CreateManager();
        mgr.ReportUserLogout(userName);
    }

    /// <summary>
    /// Gets a boolean indicating if the user is logged-in and present, based on the UserLogout and the UserActivity time
    /// </summary>
    public static bool UserIsPresent(IUser201606 user)
    {
        // A user counts as present only while the last activity is at most this many minutes old,
        // judged against UtcNow, so LastActivity is expected in UTC.
        var minutes = 20;
        if (user.LastLogout.HasValue)
        {
            if (user.LastActivity.HasValue)
            {
                // A logout later than the last activity always means absent, whatever the activity
                // age. A logout with no activity timestamp falls through to the activity check,
                // which then returns false.
                if (user.LastLogout.Value > user.LastActivity.Value)
                {
                    // a signout has taken place since the last activity - it is not active - regardless of what the Serveractive flag says;
                    return false;
                }
            }
        }

        // a signout cannot be determined or has not taken place after the last activity - but if the last activity is too long ago, it is gone anyway;
        if (user.LastActivity.HasValue)
        {
            // Example: activity 19 minutes ago counts as present, and 21 minutes ago does not.
            // Exactly 20 minutes still counts, because the test is <=.
            if ((DateTime.UtcNow - user.LastActivity.Value).TotalMinutes <= minutes)
            {
                return true;
            }
        }

        return false;
    }
  }
}
