/*
 * Exercises CredentialsManager directly on a SQLite file: password checks and changes, whole-list
 * replacement of role and user permissions, and what deleting a role or user removes. It also
 * covers server park membership, UTC activity times, generic claims, and the upgrade of a file
 * from before versioning. Each fresh test uses a new GUID-named file in the temp folder, opened
 * with true. The upgrade test reopens its altered file with false.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Security.Management.DataLayer;
using PritaNor.Blaise.Security.Management.DataLayer.DataObjects;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part118_SecurityManagementDataLayerTests
    {
        static string NewDatabaseFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".credentials.db");
        }

        static CredentialsManager NewManager()
        {
            return new CredentialsManager(NewDatabaseFile(), true);
        }

        [Fact]
        public void ACreatedUserLogsOnWithItsPasswordOnly()
        {
            var manager = NewManager();
            // At this layer a user's roles are a single string. It is empty here, and a
            // comma-separated list in the upgrade test.
            manager.CreateUser(new User { Name = "Ann", Password = "secret", Roles = "" });

            // The name matches without regard to case, the password only exactly, and an unknown
            // user simply fails.
            Assert.True(manager.ValidateUser("ann", "secret"));
            Assert.False(manager.ValidateUser("Ann", "Secret"));
            Assert.False(manager.ValidateUser("Bob", "secret"));
            // ChangePassword needs the current password. On a wrong one it returns false and
            // leaves the old password in place, which is why the next call succeeds with it.
            Assert.False(manager.ChangePassword("Ann", "wrong", "new"));
            Assert.True(manager.ChangePassword("Ann", "secret", "new"));
            Assert.True(manager.ValidateUser("Ann", "new"));
        }

        [Fact]
        public void RolesAndUserPermissionsAreReplacedAsAWhole()
        {
            var manager = NewManager();
            Role role = manager.CreateRole(new Role { Name = "Interviewer", Description = "field" });
            manager.UpdateRole(role, new[] { new RolePermission { RoleId = role.Id, Action = "Deployment", Permission = 1 } });
            // The second permission has no RoleId of its own, so the role id comes from the
            // argument. The assertion below shows that this call replaced the list set by
            // UpdateRole.
            manager.UpdateRolePermissions(role.Id, new[] { new RolePermission { Action = "UserManagement", Permission = 1 } });
            User user = manager.CreateUser(new User { Name = "Ann", Password = "pw", Roles = "", RoleId = role.Id });
            manager.UpdateUserPermissions(user.Id, new[] { new UserPermission { Action = "AppManagement", Permission = 2 } });

            Assert.Equal(new[] { "UserManagement" }, manager.GetRolePermissions(role.Id).Select(p => p.Action));
            // The user permission keeps the value 2 exactly as given.
            Assert.Equal(2, manager.GetUserPermissions(user.Id).Single().Permission);

            manager.DeleteRole(role.Id);
            Assert.Empty(manager.GetRoles());
            // Deleting the role clears the user's RoleId to null and keeps the user.
            Assert.Null(manager.GetUser("Ann").RoleId);
            Assert.True(manager.DeleteUser("Ann"));
            // The user's permissions are gone together with the user.
            Assert.Empty(manager.GetUserPermissions(user.Id));
        }

        [Fact]
        public void ParkClaimsFollowTheUsersParksAndGoWithADeletedPark()
        {
            var manager = NewManager();
            manager.CreateUser(new User { Name = "Ann", Password = "pw", Roles = "", ServerParks = new[] { "North", "South" } });
            User ann = manager.GetUser("Ann");
            ann.ServerParks = new[] { "South", "East" };
            manager.UpdateUser(ann);

            // UpdateUser replaces the park list: North is dropped from the user and East is added.
            Assert.Equal(new[] { "East", "South" }, manager.GetUser("Ann").ServerParks.OrderBy(p => p));
            // The park name is matched without regard to case and true is returned. A second
            // delete finds nothing and returns false.
            Assert.True(manager.DeleteServerPark("south"));
            Assert.False(manager.DeleteServerPark("South"));
            Assert.Equal(new[] { "East" }, manager.GetAllUsers().Single().ServerParks);
            // GetAllParks still lists North, which no user holds any more, and East, which was
            // created through the update.
            Assert.Equal(new[] { "East", "North" }, manager.GetAllParks().Select(p => p.Name).OrderBy(p => p));
        }

        [Fact]
        public void LoginActivityAndLogoutAreLoggedAsUtcTimes()
        {
            var manager = NewManager();
            manager.CreateUser(new User { Name = "Ann", Password = "pw", Roles = "" });
            // One second of margin keeps the range check from failing when the stored time is
            // rounded.
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            manager.ReportUserLogin("Ann");
            manager.ReportUserActivity("Ann");
            manager.ReportUserLogout("Ann");

            User ann = manager.GetUser("Ann");
            Assert.InRange(ann.LastLogin.Value, before, DateTime.UtcNow);
            Assert.InRange(ann.LastActivity.Value, before, DateTime.UtcNow);
            Assert.InRange(ann.LastLogout.Value, before, DateTime.UtcNow);
        }

        [Fact]
        public void GenericClaimsAreKeptByClaimType()
        {
            var manager = NewManager();
            manager.CreateGenericClaim(new GenericClaim { ClaimType = "cati", Definition = "<a/>" });
            manager.UpdateGenericClaim(new GenericClaim { ClaimType = "cati", Definition = "<b/>" });

            // Updating by the same claim type overwrites the definition.
            Assert.Equal("<b/>", manager.GetGenericClaim("cati").Definition);
            // An unknown claim type gives null, not an exception.
            Assert.Null(manager.GetGenericClaim("other"));
        }

        [Fact]
        public void AFileFromBeforeVersioningIsUpgradedWithSaltedPasswordsAndPermissionsFromItsRoles()
        {
            string file = NewDatabaseFile();
            // The roles string contains an unknown name and a space after a comma.
            new CredentialsManager(file, true).CreateUser(new User { Name = "Ann", Password = "x", Roles = "ParkManager, Unknown,AppManager" });
            using (var connection = new SQLiteConnection("data source=" + file, true))
            {
                IDbCommand command = connection.CreateCommand();
                // Strips the file back to the older layout: the Salt column and the tables for
                // settings, roles, permissions and generic claims are dropped, and the password
                // becomes the plain value 'old'.
                command.CommandText = "ALTER TABLE [User] DROP COLUMN Salt; UPDATE [User] SET Password = 'old'; DROP TABLE Settings; DROP TABLE Role; DROP TABLE RolePermission; DROP TABLE UserPermission; DROP TABLE GenericClaim";
                connection.ExecuteNonQuery(command);
            }

            // False keeps the existing file, so opening it upgrades the altered layout.
            var manager = new CredentialsManager(file, false);

            // After the upgrade the old plain password validates, and the name still matches
            // without regard to case.
            Assert.True(manager.ValidateUser("ANN", "old"));
            User ann = manager.GetUser("Ann");
            // The old roles string has been turned into user permissions. The listed names give
            // exactly these three actions.
            Assert.Equal(new[] { "AppManagement", "Deployment", "Deployment.ServerParkManagement" }, manager.GetUserPermissions(ann.Id).Select(p => p.Action).OrderBy(a => a));
        }
    }
}
