namespace PritaNor.Blaise.Security.Management.DataLayer
{
    using System.Collections.Generic;

    using PritaNor.Blaise.Security.Management.DataLayer.DataObjects;

    /// <summary>
    /// Cache provider for the data that is acquired through indivudual credentials.
    /// </summary>
    internal static class CredentialsCache
    {
        /// <summary>
        /// Static, so every caller in the process shares one cache for its lifetime; nothing here
        /// ever removes an entry.
        /// </summary>
        private static Dictionary<string, List<Park>> _parkCache;
        private static Dictionary<string, List<User>> _usersCache;
        private static Dictionary<string, User> _userCache;

        private static string parksKey = "parks";
        private static string usersKey = "users";

        static CredentialsCache()
        {
            _parkCache = new Dictionary<string, List<Park>>();
            // The "credentials" entry is never read here; the park list lives under parksKey.
            _parkCache.Add("credentials", null);
            _usersCache = new Dictionary<string, List<User>>();
            _userCache = new Dictionary<string, User>();
        }

        /// <summary>
        /// Gets all parks cached.
        /// </summary>
        /// <returns>List of Park objects</returns>
        internal static List<Park> GetAllParks()
        {
            if (_parkCache.ContainsKey(parksKey))
                return _parkCache[parksKey];
            return null;
        }

        /// <summary>
        /// Sets the list of parks retrieved.
        /// </summary>
        /// <param name="parkdefinition">Definition of the parks to cache.</param>
        internal static void SetAllParks(List<Park> parkdefinition, string filename)
        {
            // A second non-null call replaces the list stored under parksKey. A null list is ignored.
            if (parkdefinition != null)
                _parkCache[parksKey] = parkdefinition;
        }

        /// <summary>
        /// Gets all users cached.
        /// </summary>
        /// <returns>List of User objects</returns>
        internal static List<User> GetAllUsers()
        {
            if (_usersCache.ContainsKey(usersKey))
                return _usersCache[usersKey];
            return null;
        }

        /// <summary>
        /// Gets the User defintion from the cache for a specific user name.
        /// </summary>
        /// <param name="name">Name of the user.</param>
        /// <returns>User object</returns>
        internal static User GetUser(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            User u;
            // On a miss, TryGetValue leaves u as null, which triggers the list fallback.
            _userCache.TryGetValue(GetUserKey(name), out u);
            if (u == null)
            {
                List<User> users = GetAllUsers();
                if (users != null)
                {
                    // Matches the first user whose name equals the given name, ignoring case, and
                    // skips entries with no name.
                    u = users.Find(user => user.Name != null && user.Name.Equals(name, System.StringComparison.OrdinalIgnoreCase));
                }
            }

            return u;
        }

        /// <summary>
        /// Sets the list of users retrieved.
        /// </summary>
        /// <param name="users">Definition of the users to cache.</param>
        internal static void SetAllUsers(List<User> users, string filename)
        {
            // As with parks, a second non-null call replaces the existing list; a null list is
            // ignored.
            if (users != null)
                _usersCache[usersKey] = users;
        }

        /// <summary>
        /// Sets the user retrieved.
        /// </summary>
        /// <param name="user">Definition of the user to cache.</param>
        internal static void SetUser(User user, string filename)
        {
            // Names differing only in case share one key, so caching "Ann" and then "ANN" replaces
            // the first entry.
            if (user != null && !string.IsNullOrEmpty(user.Name))
                _userCache[GetUserKey(user.Name)] = user;
        }

        private static string GetUserKey(string name)
        {
            // Lowercasing keeps single-user lookups case-insensitive; for example "Ann" maps to
            // "u.ann".
            return "u." + name.ToLowerInvariant();
        }
    }
}
