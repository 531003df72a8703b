using System;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    /// <summary>
    /// Adds the role id, own permissions, preferences and the activity timestamps of 2016/06.
    /// </summary>
    public interface IUser201606 : IUser2
    {
        long? RoleId { get; set; }

        ActionPermission[] Permissions { get; set; }

        UserPreference[] Preferences { get; set; }

        DateTime? LastLogin { get; set; }

        DateTime? LastLogout { get; set; }

        DateTime? LastActivity { get; set; }
    }
}
