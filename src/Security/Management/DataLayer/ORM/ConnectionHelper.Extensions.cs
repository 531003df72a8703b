/*
 * Extension methods on ConnectionBase read and write the User, Park, Member, GenericClaim, Role,
 * RolePermission and UserPermission tables. They build insert, update and delete statements from
 * the connection's CommandBuilder and read rows through the generic ConnectionHelper<T>. When
 * users are read, each user's ServerParks is filled with park names found by joining Member rows
 * to Park rows. When users are written, ServerParks is turned back into Park and Member rows, and
 * any park that does not exist yet is created. Methods that change several tables open a
 * transaction, trace and roll back on any exception and rethrow it; the smaller helpers they call
 * open none, so those run inside the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Security.Management.DataLayer.DataObjects;

namespace PritaNor.Blaise.Security.Management.DataLayer.ORM
{
	/// <summary>
	/// Non-generic companion to ConnectionHelper&lt;T&gt; that holds only static extension methods
	/// and no state, so each call works only against the connection it is given.
	/// </summary>
	public static class ConnectionHelper
	{
		public static long UserCount(this ConnectionBase conn)
		{
			return ConnectionHelper<User>.GetCount(conn);
		}

		public static List<User> GetAllUsers(this ConnectionBase conn)
		{
			List<User> users;

			users = ConnectionHelper<User>.GetObjects(conn);
			// A null or empty result is returned unchanged, and the park and member tables are
			// then not read at all.
			if (users != null && users.Count > 0)
			{
				List<Park> parks;
				List<Member> members;

				// Parks and members are loaded once for the whole list rather than once per user,
				// so three queries serve any number of users and the matching happens in memory.
				parks = conn.GetAllParks();
				members = conn.GetAllMembers();

				// For each user, the Member rows with that user's Id are joined on ParkId to park
				// Id and yield the park names. Example: user 5 with Member rows for parks 2 and 3,
				// where park 2 is "North" and park 3 is "South", gets ServerParks ["North",
				// "South"]; a user with no Member rows gets an empty array, not null.
				users.ForEach(x => x.ServerParks = ((members.Where(y => y.UserId == x.Id)).Join(parks, y => y.ParkId, z => z.Id, (z, a) => a.Name)).ToArray());
			}

			return users;
		}

		public static List<User> FindUsers(this ConnectionBase conn, string username)
		{
			ConditionBase userNameLikeCondition;
			List<User> users;
		
			// Prefix search: the lower-cased input is matched against NameCaseInsensitive and the
			// raw input against Name, and the two are combined with Or so either column may match.
			// Example: "Jo" searches NameCaseInsensitive LIKE "jo%" or Name LIKE "Jo%". Any % or _
			// in the input goes into the pattern as is, and a null username throws here from
			// ToLowerInvariant.
			userNameLikeCondition = new ConditionLike("NameCaseInsensitive", new PritaNor.Blaise.Data.DAL.Constant(username.ToLowerInvariant() + "%"));
			userNameLikeCondition.Or(new ConditionLike("Name", new PritaNor.Blaise.Data.DAL.Constant(username + "%")));


			users = ConnectionHelper<User>.GetObjects(conn, userNameLikeCondition);
			if (users != null && users.Count > 0)
			{
				List<Park> parks;
				List<Member> members;
			
				parks = conn.GetAllParks();
				members = conn.GetAllMembers();
			
				// Same in-memory member-to-park join as in GetAllUsers, using parks and members
				// loaded once for all matched users.
				users.ForEach(x => x.ServerParks = (members.Where(y => y.UserId == x.Id).Join(parks, y => y.ParkId, z => z.Id, (z, a) => a.Name)).ToArray());
			}

			return users;
		}

		public static User GetUser(this ConnectionBase conn, long id)
		{
			User user;
			
			// Looks the user up by primary key; if no row matches, null is returned and no park
			// data is read.
			user = ConnectionHelper<User>.GetObject(conn, new ConditionEqual("Id", new PritaNor.Blaise.Data.DAL.Constant(id)));
			if (user != null)
			{
				List<Park> parks;
				
				parks = conn.GetAllParks();
				// Unlike the list methods, only this user's Member rows are read, through
				// FindMembers, and they are then joined to all parks to get the names.
				user.ServerParks = conn.FindMembers(user.Id).Join(parks, x => x.ParkId, y => y.Id, (x, y) => y.Name).ToArray();
			}
			
			return user;
		}

		public static User GetUser(this ConnectionBase conn, string name)
		{
			ConditionBase userNameCondition;
			User user;
		
			// Exact lookup that accepts either the lower-cased form in NameCaseInsensitive or the
			// exact Name. Example: "Admin" matches a row whose NameCaseInsensitive is "admin" or
			// whose Name is "Admin". A null name throws from ToLowerInvariant.
			userNameCondition = new ConditionEqual("NameCaseInsensitive", new PritaNor.Blaise.Data.DAL.Constant(name.ToLowerInvariant()));
			userNameCondition.Or(new ConditionEqual("Name", new PritaNor.Blaise.Data.DAL.Constant(name)));

			user = ConnectionHelper<User>.GetObject(conn, userNameCondition);
			if (user != null)
			{
				List<Park> parks;
				
				parks = conn.GetAllParks();
				user.ServerParks = conn.FindMembers(user.Id).Join(parks, x => x.ParkId, y => y.Id, (x, y) => y.Name).ToArray();
			}
			
			return user;
		}

		public static User InsertUser(this ConnectionBase conn, User user)
		{
			User newUser;

			try
			{
				InsertStatementBase insertStatement;

				// One transaction covers the user row, any new parks and all Member rows, so a
				// failure at any step leaves none of them stored.
				conn.BeginTransaction();

				insertStatement = conn.CommandBuilder.CreateInsert();
				insertStatement.TableName = "User";
				insertStatement.Values.Add(new Identifier("Name"), new PritaNor.Blaise.Data.DAL.Constant(user.Name));
				insertStatement.Values.Add(new Identifier("NameCaseInsensitive"), new PritaNor.Blaise.Data.DAL.Constant(user.NameCaseInsensitive));
				insertStatement.Values.Add(new Identifier("Password"), new PritaNor.Blaise.Data.DAL.Constant(user.Password));
				insertStatement.Values.Add(new Identifier("Salt"), new PritaNor.Blaise.Data.DAL.Constant(user.Salt));
				insertStatement.Values.Add(new Identifier("Description"), new PritaNor.Blaise.Data.DAL.Constant(user.Description));
				// Roles are stored as one comma-joined string, so ["Admin", "Viewer"] becomes
				// "Admin,Viewer". A null Roles makes string.Join throw, which is caught below and
				// rolls the transaction back.
				insertStatement.Values.Add(new Identifier("Roles"), new PritaNor.Blaise.Data.DAL.Constant(string.Join(",", user.Roles)));
				insertStatement.Values.Add(new Identifier("Claims"), new PritaNor.Blaise.Data.DAL.Constant(user.Claims));
				insertStatement.Values.Add(new Identifier("Preferences"), new PritaNor.Blaise.Data.DAL.Constant(user.Preferences));

				// Optional columns are added only when they have a value, so absent ones are left
				// out of the insert and are left to the database.
				if (user.RoleId.HasValue)
				{
					insertStatement.Values.Add(new Identifier("RoleId"), new PritaNor.Blaise.Data.DAL.Constant(user.RoleId.Value));
				}

				if (user.LastLogin.HasValue)
				{
					// Timestamps are converted with ToUniversalTime, which leaves Utc values
					// unchanged and treats Local and Unspecified kinds as local time.
					insertStatement.Values.Add(new Identifier("LastLogin"), new PritaNor.Blaise.Data.DAL.Constant(user.LastLogin.Value.ToUniversalTime()));
				}
				if (user.LastLogout.HasValue)
				{
					insertStatement.Values.Add(new Identifier("LastLogout"), new PritaNor.Blaise.Data.DAL.Constant(user.LastLogout.Value.ToUniversalTime()));
				}
				if (user.LastActivity.HasValue)
				{
					insertStatement.Values.Add(new Identifier("LastActivity"), new PritaNor.Blaise.Data.DAL.Constant(user.LastActivity.Value.ToUniversalTime()));
				}

				conn.ExecuteNonQuery(insertStatement, false);
				
				ConditionEqual conditionEqual;

				// The insert does not return the new Id, so the user is read back by Name and
				// Password together. newUser.Id is needed below for the Member rows; if the
				// read-back finds nothing, dereferencing newUser throws and the whole transaction
				// rolls back.
				conditionEqual = new ConditionEqual(new Identifier("Name"), new PritaNor.Blaise.Data.DAL.Constant(user.Name));
				conditionEqual.And(new ConditionEqual(new Identifier("Password"), new PritaNor.Blaise.Data.DAL.Constant(user.Password)), false);
				newUser = ConnectionHelper<User>.GetObject(conn, conditionEqual);
				if (user.ServerParks != null &&  user.ServerParks.Length > 0)
				{
					List<Park> parks;
					
					parks = conn.GetAllParks();
					
					// Each requested name is looked up case-insensitively among the loaded parks.
					// A missing park is created and appended to the local list, so a later repeat
					// of the same name reuses it instead of inserting the park twice.
					foreach (string name in user.ServerParks)
					{
						Park park;
						
						park = parks.Where(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
						if (park == null)
						{
							park = conn.InsertPark(new Park() { Name = name });
							parks.Add(park);
						}
						
						// Adds one Member row linking the new user to this park; a name repeated
						// in ServerParks yields one Member row per occurrence.
						conn.InsertMember(new Member() { ParkId = park.Id, UserId = newUser.Id});
					}
				}

				conn.CommitTransaction();
			}
			catch (Exception ex)
			{
				// Any failure is traced, rolled back and rethrown, so callers see the original
				// exception.
				Trace.TraceError(ex.ToString());

				conn.RollbackTransaction();

				throw;
			}

			return newUser;
		}

		public static void UpdateUser(this ConnectionBase conn, User user)
		{
			try
			{
				UpdateStatementBase updateStatement;

				conn.BeginTransaction();
				updateStatement = conn.CommandBuilder.CreateUpdate();
				updateStatement.TableName = "User";
				// Password and Salt are not written here; UpdatePasswordForUser changes those
				// separately.
				updateStatement.Set.Add(new Identifier("Name"), new PritaNor.Blaise.Data.DAL.Constant(user.Name));
				updateStatement.Set.Add(new Identifier("NameCaseInsensitive"), new PritaNor.Blaise.Data.DAL.Constant(user.NameCaseInsensitive));
				updateStatement.Set.Add(new Identifier("Description"), new PritaNor.Blaise.Data.DAL.Constant(user.Description));
				updateStatement.Set.Add(new Identifier("Roles"), new PritaNor.Blaise.Data.DAL.Constant(string.Join(",", user.Roles)));
				updateStatement.Set.Add(new Identifier("Claims"), new PritaNor.Blaise.Data.DAL.Constant(user.Claims));
				updateStatement.Set.Add(new Identifier("Preferences"), new PritaNor.Blaise.Data.DAL.Constant(user.Preferences));
				// RoleId is written on every update, as a null constant when the user has none, so
				// clearing RoleId on the object clears it in the row.
				updateStatement.Set.Add(new Identifier("RoleId"), user.RoleId.HasValue ? new PritaNor.Blaise.Data.DAL.Constant(user.RoleId.Value) : new PritaNor.Blaise.Data.DAL.Constant(null));
				// Timestamps are written only when present, so a null leaves the stored value
				// unchanged. A value whose Kind is Unspecified is written as is, since
				// ToUniversalTime would treat it as local and shift it; Local and Utc values go
				// through ToUniversalTime.
				if (user.LastLogin.HasValue)
				{
					updateStatement.Set.Add(new Identifier("LastLogin"), new PritaNor.Blaise.Data.DAL.Constant(user.LastLogin.Value.Kind == DateTimeKind.Unspecified ? user.LastLogin.Value : user.LastLogin.Value.ToUniversalTime()));
				}
				if (user.LastLogout.HasValue)
				{
					updateStatement.Set.Add(new Identifier("LastLogout"), new PritaNor.Blaise.Data.DAL.Constant(user.LastLogout.Value.Kind == DateTimeKind.Unspecified ? user.LastLogout.Value : user.LastLogout.Value.ToUniversalTime()));
				}
				if (user.LastActivity.HasValue)
				{
					updateStatement.Set.Add(new Identifier("LastActivity"), new PritaNor.Blaise.Data.DAL.Constant(user.LastActivity.Value.Kind == DateTimeKind.Unspecified ? user.LastActivity.Value : user.LastActivity.Value.ToUniversalTime()));
				}
				updateStatement.Where.And(new ConditionEqual("Id", new PritaNor.Blaise.Data.DAL.Constant(user.Id)));
				
				conn.ExecuteNonQuery(updateStatement, false);

				List<Member> members;
				
				// The user's current Member rows are read before any park is created, so they can
				// be compared with the requested parks below.
				members = conn.FindMembers(user.Id);

				if (user.ServerParks != null && user.ServerParks.Length > 0)
				{
					List<Park> parks;
	
					parks = conn.GetAllParks();
	
					foreach (string name in user.ServerParks)
					{
						Park park;
	
						// Here names are matched with default string Equals, which is ordinal and
						// case-sensitive, so "north" does not find "North" and a separate park
						// named "north" is created.
						park = parks.Where(x => x.Name.Equals(name)).FirstOrDefault();
						if (park == null)
						{
							park = conn.InsertPark(new Park() { Name = name });
							parks.Add(park);
						}
					}

					IEnumerable<long> serverparkids;
				
					// Collects the Ids of parks whose name appears in ServerParks, by an
					// exact-name join; the query is lazy and runs again each time it is
					// enumerated. The next statement inserts a Member row for each wanted park the
					// user lacks, and its ToList is what forces the lazy Select to run the
					// inserts. The statement after it deletes each existing Member row whose park
					// is no longer wanted. Example: with existing parks {2, 3} and wanted parks
					// {3, 4}, park 4 is inserted and park 2 is deleted.
					serverparkids = ((parks.Join(user.ServerParks, x => x.Name, y => y, (x, y) => x.Id)));
					((serverparkids.Where(x => !members.Any(y => y.ParkId == x))).Select(x => conn.InsertMember(new Member() { ParkId = x, UserId = user.Id }))).ToList();
					((members.Where(x => !serverparkids.Any(y => y == x.ParkId))).ToList()).ForEach(x => conn.DeleteMember(x));
				}
				else
				{
					// With no parks requested, every existing Member row for the user is deleted.
					members.ForEach(x => conn.DeleteMember(x));
				}

				conn.CommitTransaction();
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());

				conn.RollbackTransaction();

				throw;
			}
		}
		
		public static void UpdatePasswordForUser(this ConnectionBase conn, User user)
		{
			// Writes only Password and Salt for the row with the user's Id and opens no
			// transaction of its own, so it runs in whatever transaction the caller has open.
			UpdateStatementBase updateStatement;

			updateStatement = conn.CommandBuilder.CreateUpdate();
			updateStatement.TableName = "User";
			updateStatement.Set.Add(new Identifier("Password"), new PritaNor.Blaise.Data.DAL.Constant(user.Password));
			updateStatement.Set.Add(new Identifier("Salt"), new PritaNor.Blaise.Data.DAL.Constant(user.Salt));
			updateStatement.Where.And(new ConditionEqual("Id", new PritaNor.Blaise.Data.DAL.Constant(user.Id)));
			conn.ExecuteNonQuery(updateStatement, false);
		}

		public static void DeleteUser(this ConnectionBase conn, User user)
		{
			// Deletes only the User row matched by Id; this method does not touch that user's
			// Member or UserPermission rows.
			DeleteStatementBase deleteStatement;

			deleteStatement = conn.CommandBuilder.CreateDelete();
			deleteStatement.TableName = "User";
			deleteStatement.Where.And(new ConditionEqual("Id", new PritaNor.Blaise.Data.DAL.Constant(user.Id)));
			conn.ExecuteNonQuery(deleteStatement, false);
		}

		#region Park

		public static Park InsertPark(this ConnectionBase conn, Park park)
		{
			// Inserts the park and reads it back by Name so it is returned with its stored Id. It
			// opens no transaction, so when InsertUser or UpdateUser call it, it runs inside
			// theirs.
			InsertStatementBase insertStatement;

			insertStatement = conn.CommandBuilder.CreateInsert();
			insertStatement.TableName = "Park";
			insertStatement.Values.Add(new Identifier("Name"), new PritaNor.Blaise.Data.DAL.Constant(park.Name));
			conn.ExecuteNonQuery(insertStatement, false);
			
			ConditionEqual conditionEqual;
			
			conditionEqual = new ConditionEqual(new Identifier("Name"), new PritaNor.Blaise.Data.DAL.Constant(park.Name));
			return ConnectionHelper<Park>.GetObject(conn, conditionEqual);
		}

		public static List<Park> GetAllParks(this ConnectionBase conn)
		{
			return ConnectionHelper<Park>.GetObjects(conn);
		}

		#endregion

		#region Member

		public static Member InsertMember(this ConnectionBase conn, Member member)
		{
			// Uses the same read-back pattern as InsertPark, keyed by UserId and ParkId together,
			// to return the row with its Id.
			InsertStatementBase insertStatement;

			insertStatement = conn.CommandBuilder.CreateInsert();
			insertStatement.TableName = "Member";
			insertStatement.Values.Add(new Identifier("UserId"), new PritaNor.Blaise.Data.DAL.Constant(member.UserId));
			insertStatement.Values.Add(new Identifier("ParkId"), new PritaNor.Blaise.Data.DAL.Constant(member.ParkId));
			conn.ExecuteNonQuery(insertStatement, false);
			
			ConditionEqual conditionEqual;
			
			conditionEqual = new ConditionEqual(new Identifier("UserId"), new PritaNor.Blaise.Data.DAL.Constant(member.UserId));
			conditionEqual.And(new ConditionEqual(new Identifier("ParkId"), new PritaNor.Blaise.Data.DAL.Constant(member.ParkId)), false);
			return ConnectionHelper<Member>.GetObject(conn, conditionEqual);
		}

		public static List<Member> GetAllMembers(this ConnectionBase conn)
		{
			return ConnectionHelper<Member>.GetObjects(conn);
		}

		public static List<Member> FindMembers(this ConnectionBase conn, long userId)
		{
			// Returns the Member rows for the given user id, through a like-condition on the
			// UserId column.
			ConditionBase conditionLike;

			conditionLike = new ConditionLike("UserId", new PritaNor.Blaise.Data.DAL.Constant(userId));
			return ConnectionHelper<Member>.GetObjects(conn, conditionLike);
		}

		public static void DeleteMember(this ConnectionBase conn, Member member)
		{
			// Deletes by the Member row's own Id, so the object passed in must come from a read
			// such as FindMembers.
			DeleteStatementBase deleteStatement;

			deleteStatement = conn.CommandBuilder.CreateDelete();
			deleteStatement.TableName = "Member";
			deleteStatement.Where.And(new ConditionEqual("Id", new PritaNor.Blaise.Data.DAL.Constant(member.Id)));
			conn.ExecuteNonQuery(deleteStatement, false);
		}

		#endregion Member

		#region GenericClaim

		public static GenericClaim InsertGenericClaim(this ConnectionBase conn, GenericClaim claim)
		{
			// ClaimType acts as the key: the claim is read back by it after the insert, and
			// UpdateGenericClaim and GetGenericClaim look rows up by it too.
			InsertStatementBase insertStatement;
			
			insertStatement = conn.CommandBuilder.CreateInsert();
			insertStatement.TableName = nameof(GenericClaim);
			insertStatement.Values.Add(new Identifier(nameof(GenericClaim.ClaimType)), new PritaNor.Blaise.Data.DAL.Constant(claim.ClaimType));
			insertStatement.Values.Add(new Identifier(nameof(GenericClaim.Definition)), new PritaNor.Blaise.Data.DAL.Constant(claim.Definition));
			conn.ExecuteNonQuery(insertStatement, false);
			
			ConditionEqual conditionEqual;
			
			conditionEqual = new ConditionEqual(new Identifier(nameof(GenericClaim.ClaimType)), new PritaNor.Blaise.Data.DAL.Constant(claim.ClaimType));
			return ConnectionHelper<GenericClaim>.GetObject(conn, conditionEqual);
		}

		public static GenericClaim UpdateGenericClaim(this ConnectionBase conn, GenericClaim claim)
		{
			// Changes only Definition on rows whose ClaimType matches, then reads the row back and
			// returns it, or null if no row matched.
			UpdateStatementBase updateStatement;
			
			updateStatement = conn.CommandBuilder.CreateUpdate();
			updateStatement.TableName = nameof(GenericClaim);
			updateStatement.Set.Add(new Identifier(nameof(GenericClaim.Definition)), new PritaNor.Blaise.Data.DAL.Constant(claim.Definition));
			updateStatement.Where.And(new ConditionEqual(nameof(GenericClaim.ClaimType), new PritaNor.Blaise.Data.DAL.Constant(claim.ClaimType)));
			conn.ExecuteNonQuery(updateStatement, false);

			ConditionEqual conditionEqual;

			conditionEqual = new ConditionEqual(new Identifier(nameof(GenericClaim.ClaimType)), new PritaNor.Blaise.Data.DAL.Constant(claim.ClaimType));
			return ConnectionHelper<GenericClaim>.GetObject(conn, conditionEqual);
		}
		
		public static GenericClaim GetGenericClaim(this ConnectionBase conn, string claimType)
		{
			ConditionEqual conditionEqual;

			conditionEqual = new ConditionEqual(new Identifier(nameof(GenericClaim.ClaimType)), new PritaNor.Blaise.Data.DAL.Constant(claimType));
			return ConnectionHelper<GenericClaim>.GetObject(conn, conditionEqual);
		}

		#endregion GenericClaim
		
		#region Reporting

		/// <summary>
		/// Report user activity.
		/// </summary>
		/// <param name="conn">Connection to the database</param>
		/// <param name="userName">Name of the user</param>
		public static void ReportUserActivity(this ConnectionBase conn, string userName)
		{
			// Sets LastActivity to the current UTC clock time on rows whose Name equals userName;
			// unlike GetUser(string), NameCaseInsensitive is not used in the match.
			UpdateStatementBase updateStatement;
			
			updateStatement = conn.CommandBuilder.CreateUpdate();
			updateStatement.TableName = "User";
			updateStatement.Set.Add(new Identifier(nameof(User.LastActivity)), new PritaNor.Blaise.Data.DAL.Constant(GetPersistentUtc()));
			updateStatement.Where.And(new ConditionEqual(nameof(User.Name), new PritaNor.Blaise.Data.DAL.Constant(userName)));
			conn.ExecuteNonQuery(updateStatement, false);
		}

		/// <summary>
		/// Report user login.
		/// </summary>
		/// <param name="conn">Connection to the database</param>
		/// <param name="userName">Name of the user</param>
		public static void ReportUserLogin(this ConnectionBase conn, string userName)
		{
			// Same pattern as ReportUserActivity, writing LastLogin.
			UpdateStatementBase updateStatement;
			
			updateStatement = conn.CommandBuilder.CreateUpdate();
			updateStatement.TableName = "User";
			updateStatement.Set.Add(new Identifier(nameof(User.LastLogin)), new PritaNor.Blaise.Data.DAL.Constant(GetPersistentUtc()));
			updateStatement.Where.And(new ConditionEqual(nameof(User.Name), new PritaNor.Blaise.Data.DAL.Constant(userName)));
			conn.ExecuteNonQuery(updateStatement, false);
		}

		/// <summary>
		/// Report user logout.
		/// </summary>
		/// <param name="conn">Connection to the database</param>
		/// <param name="userName">Name of the user</param>
		public static void ReportUserLogout(this ConnectionBase conn, string userName)
		{
			// Same pattern as ReportUserActivity, writing LastLogout.
			UpdateStatementBase updateStatement;
			
			updateStatement = conn.CommandBuilder.CreateUpdate();
			updateStatement.TableName = "User";
			updateStatement.Set.Add(new Identifier(nameof(User.LastLogout)), new PritaNor.Blaise.Data.DAL.Constant(GetPersistentUtc()));
			updateStatement.Where.And(new ConditionEqual(nameof(User.Name), new PritaNor.Blaise.Data.DAL.Constant(userName)));
			conn.ExecuteNonQuery(updateStatement, false);
		}

		/// <summary>
		/// Returns the current UTC clock time with its Kind set to Unspecified. UpdateUser writes
		/// values of that Kind without calling ToUniversalTime, so such a value is not shifted
		/// again when a user is saved.
		/// </summary>
		private static DateTime GetPersistentUtc()
		{
			return DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
		}

		#endregion Reporting

		#region Role
		
		public static Role GetRole(this ConnectionBase conn, long roleId)
		{
			ConditionEqual conditionEqual;

			// Looks a role up by Id; returns null through GetObject if no row matches.
			conditionEqual = new ConditionEqual(new Identifier(nameof(Role.Id)), new PritaNor.Blaise.Data.DAL.Constant(roleId));
			return ConnectionHelper<Role>.GetObject(conn, conditionEqual);
		}

		public static List<Role> GetRoles(this ConnectionBase conn)
		{
			return ConnectionHelper<Role>.GetObjects(conn);
		}

		public static List<RolePermission> GetRolePermissions(this ConnectionBase conn, long roleId)
		{
			ConditionBase conditionEqual;

			// Returns every RolePermission row for the role; the list is empty when the role has
			// none.
			conditionEqual = new ConditionEqual(nameof(RolePermission.RoleId), new PritaNor.Blaise.Data.DAL.Constant(roleId));
			return ConnectionHelper<RolePermission>.GetObjects(conn, conditionEqual);
		}

		public static List<UserPermission> GetUserPermissions(this ConnectionBase conn, long userId)
		{
			ConditionBase conditionEqual;

			conditionEqual = new ConditionEqual(nameof(UserPermission.UserId), new PritaNor.Blaise.Data.DAL.Constant(userId));
			return ConnectionHelper<UserPermission>.GetObjects(conn, conditionEqual);
		}

		public static void DeleteUserPermissions(this ConnectionBase conn, long userId)
		{
			// Removes all UserPermission rows for the user inside a transaction of its own,
			// rolling back and rethrowing on failure.
			try
			{
				DeleteStatementBase deleteStatement;

				conn.BeginTransaction();
				deleteStatement = conn.CommandBuilder.CreateDelete();
				deleteStatement.TableName = ("UserPermission");
				deleteStatement.Where.And(new ConditionEqual(new Identifier(nameof(UserPermission.UserId)), new PritaNor.Blaise.Data.DAL.Constant(userId)));
				conn.ExecuteNonQuery(deleteStatement, false);
				conn.CommitTransaction();
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());

				conn.RollbackTransaction();

				throw;
			}
		}

		public static Role InsertRole(this ConnectionBase conn, Role role)
		{
			Role insertedRole = null;

			try
			{
				InsertStatementBase insertStatement;

				// The insert and the read-back by Name share one transaction, so the returned role
				// is the row just written unless another row has the same Name.
				conn.BeginTransaction();

				insertStatement = conn.CommandBuilder.CreateInsert();
				insertStatement.TableName = (nameof(Role));
				insertStatement.Values.Add(new Identifier(nameof(Role.Name)), new PritaNor.Blaise.Data.DAL.Constant(role.Name));
				insertStatement.Values.Add(new Identifier(nameof(Role.Description)), new PritaNor.Blaise.Data.DAL.Constant(role.Description));
				conn.ExecuteNonQuery(insertStatement, false);

				ConditionEqual conditionEqual;

				conditionEqual = new ConditionEqual(new Identifier(nameof(Role.Name)), new PritaNor.Blaise.Data.DAL.Constant(role.Name));
				insertedRole = ConnectionHelper<Role>.GetObject(conn, conditionEqual);

				conn.CommitTransaction();
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());

				conn.RollbackTransaction();

				throw;
			}

			return insertedRole;
		}

		public static void UpdateRole(this ConnectionBase conn, Role role, IEnumerable<RolePermission> rolePermissions)
		{
			try
			{
				UpdateStatementBase updateStatement;

				// Replaces the role's Name and Description and all of its permissions in one
				// transaction. The existing RolePermission rows for role.Id are deleted first,
				// then each given permission is inserted.
				conn.BeginTransaction();
				updateStatement = conn.CommandBuilder.CreateUpdate();
				updateStatement.TableName = nameof(Role);
				updateStatement.Set.Add(new Identifier(nameof(Role.Name)), new PritaNor.Blaise.Data.DAL.Constant(role.Name));
				updateStatement.Set.Add(new Identifier(nameof(Role.Description)), new PritaNor.Blaise.Data.DAL.Constant(role.Description));
				updateStatement.Where.And(new ConditionEqual(new Identifier(nameof(Role.Id)), new PritaNor.Blaise.Data.DAL.Constant(role.Id)));
				conn.ExecuteNonQuery(updateStatement, false);

				DeleteStatementBase deleteStatement;

				deleteStatement = conn.CommandBuilder.CreateDelete();
				deleteStatement.TableName = (nameof(RolePermission));
				deleteStatement.Where.And(new ConditionEqual(new Identifier(nameof(RolePermission.RoleId)), new PritaNor.Blaise.Data.DAL.Constant(role.Id)));
				conn.ExecuteNonQuery(deleteStatement, false);

				foreach (RolePermission rolePermission in rolePermissions)
				{
					InsertStatementBase insertStatement;

					insertStatement = conn.CommandBuilder.CreateInsert();
					insertStatement.TableName = (nameof(RolePermission));
					// Each inserted row takes its RoleId from the permission object, not from
					// role.Id, so callers set it on every entry; an empty sequence leaves the role
					// with no permissions.
					insertStatement.Values.Add(new Identifier(nameof(RolePermission.RoleId)), new PritaNor.Blaise.Data.DAL.Constant(rolePermission.RoleId));
					insertStatement.Values.Add(new Identifier(nameof(RolePermission.Action)), new PritaNor.Blaise.Data.DAL.Constant(rolePermission.Action));
					insertStatement.Values.Add(new Identifier(nameof(RolePermission.Permission)), new PritaNor.Blaise.Data.DAL.Constant(rolePermission.Permission));
					conn.ExecuteNonQuery(insertStatement, false);
				}

				conn.CommitTransaction();
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());

				conn.RollbackTransaction();

				throw;
			}
		}

		public static void UpdateRolePermissions(this ConnectionBase conn, long roleId, IEnumerable<RolePermission> rolePermissions)
		{
			try
			{
				DeleteStatementBase deleteStatement;
	
				// Uses the same delete-then-insert replacement as UpdateRole but does not touch
				// the Role row. Here every inserted row uses the roleId argument, whatever RoleId
				// the permission objects carry.
				conn.BeginTransaction();

				deleteStatement = conn.CommandBuilder.CreateDelete();
				deleteStatement.TableName = (nameof(RolePermission));
				deleteStatement.Where.And(new ConditionEqual(new Identifier(nameof(RolePermission.RoleId)), new PritaNor.Blaise.Data.DAL.Constant(roleId)));
				conn.ExecuteNonQuery(deleteStatement, false);
	
				foreach (RolePermission rolePermission in rolePermissions)
				{
					InsertStatementBase insertStatement;
	
					insertStatement = conn.CommandBuilder.CreateInsert();
					insertStatement.TableName = (nameof(RolePermission));
					insertStatement.Values.Add(new Identifier(nameof(RolePermission.RoleId)), new PritaNor.Blaise.Data.DAL.Constant(roleId));
					insertStatement.Values.Add(new Identifier(nameof(RolePermission.Action)), new PritaNor.Blaise.Data.DAL.Constant(rolePermission.Action));
					insertStatement.Values.Add(new Identifier(nameof(RolePermission.Permission)), new PritaNor.Blaise.Data.DAL.Constant(rolePermission.Permission));
					conn.ExecuteNonQuery(insertStatement, false);
				}

				conn.CommitTransaction();
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());

				conn.RollbackTransaction();

				throw;
			}
		}

		public static void DeleteRole(this ConnectionBase conn, long roleId)
		{
			// Order matters: users are detached first by setting their RoleId to null, then the
			// role's permissions are removed, and only then the Role row, so no remaining row
			// refers to the deleted role. This method opens no transaction of its own, so the
			// three statements commit separately unless the caller wraps them in one.
			UpdateStatementBase updateStatement;

			updateStatement = conn.CommandBuilder.CreateUpdate();
			updateStatement.TableName = nameof(User);
			updateStatement.Set.Add(new Identifier(nameof(User.RoleId)), new PritaNor.Blaise.Data.DAL.Constant(null));
			updateStatement.Where.And(new ConditionEqual(new Identifier(nameof(User.RoleId)), new PritaNor.Blaise.Data.DAL.Constant(roleId)));
			conn.ExecuteNonQuery(updateStatement, false);

			DeleteStatementBase deleteStatement;

			deleteStatement = conn.CommandBuilder.CreateDelete();
			deleteStatement.TableName = nameof(RolePermission);
			deleteStatement.Where.And(new ConditionEqual(new Identifier(nameof(RolePermission.RoleId)), new PritaNor.Blaise.Data.DAL.Constant(roleId)));
			conn.ExecuteNonQuery(deleteStatement, false);

			deleteStatement = conn.CommandBuilder.CreateDelete();
			deleteStatement.TableName = nameof(Role);
			deleteStatement.Where.And(new ConditionEqual(new Identifier(nameof(Role.Id)), new PritaNor.Blaise.Data.DAL.Constant(roleId)));
			conn.ExecuteNonQuery(deleteStatement, false);
		}

		public static void UpdateUserPermissions(this ConnectionBase conn, long userId, IEnumerable<UserPermission> userPermissions)
		{
			try
			{
				DeleteStatementBase deleteStatement;

				// Replaces all permissions of a user in one transaction: the existing rows are
				// deleted, then one row per given entry is inserted with userId. An empty sequence
				// leaves the user with none.
				conn.BeginTransaction();

				deleteStatement = conn.CommandBuilder.CreateDelete();
				deleteStatement.TableName = "UserPermission";
				deleteStatement.Where.And(new ConditionEqual(new Identifier(nameof(UserPermission.UserId)), new PritaNor.Blaise.Data.DAL.Constant(userId)));
				conn.ExecuteNonQuery(deleteStatement, false);

				foreach (UserPermission userPermission in userPermissions)
				{
					InsertStatementBase insertStatement;

					insertStatement = conn.CommandBuilder.CreateInsert();
					insertStatement.TableName = (nameof(UserPermission));
					insertStatement.Values.Add(new Identifier(nameof(UserPermission.UserId)), new PritaNor.Blaise.Data.DAL.Constant(userId));
					insertStatement.Values.Add(new Identifier(nameof(UserPermission.Action)), new PritaNor.Blaise.Data.DAL.Constant(userPermission.Action));
					insertStatement.Values.Add(new Identifier(nameof(UserPermission.Permission)), new PritaNor.Blaise.Data.DAL.Constant(userPermission.Permission));
					conn.ExecuteNonQuery(insertStatement, false);
				}

				conn.CommitTransaction();
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.ToString());

				conn.RollbackTransaction();

				throw;
			}
		}
	#endregion Role
	}
}
