/*
 * Sends a user in the 2016/06 shape, adding to the User2 members the role id, the user's own
 * action permissions, preferences, and the last login, logout and activity times. Like User2 it
 * declares every member itself, so all of them serialize under the 2016/06 namespace.
 */
using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Security.DataContract.Management
{
    [DataContract(Namespace = "http://www.contracts.example/security/2016/06")]
    public class User201606 : IUser201606
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string[] Roles { get; set; }

        [DataMember]
        public string[] ServerParks { get; set; }

        [DataMember]
        public IdentityClaim[] Claims { get; set; }

        /// <summary>
        /// Null when the user has no role; the role's permissions then do not apply.
        /// </summary>
        [DataMember]
        public long? RoleId { get; set; }

        [DataMember]
        public ActionPermission[] Permissions { get; set; }

        [DataMember]
        public UserPreference[] Preferences { get; set; }

        /// <summary>
        /// The three times are nullable, so a user without a recorded login, logout or activity can
        /// still be sent.
        /// </summary>
        [DataMember]
        public DateTime? LastLogin { get; set; }

        [DataMember]
        public DateTime? LastLogout { get; set; }

        [DataMember]
        public DateTime? LastActivity { get; set; }
    }
}
