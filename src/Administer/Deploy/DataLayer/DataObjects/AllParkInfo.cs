/*
 * Bundles the park, server, role and logical root lists given to the constructor and finds a park
 * by name. The lists are kept by reference, not copied.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.DataObjects
{
    internal class AllParkInfo
    {
        private List<Park> _parks;
        private List<Server> _servers;
        private List<Role> _roles;
        private List<LogicalRoot> _logicalRoots;

        internal AllParkInfo(List<Park> parks
                           , List<Server> servers
                           , List<Role> roles
                           , List<LogicalRoot> roots)
        {
            _parks = parks;
            _servers = servers;
            _roles = roles;
            _logicalRoots = roots;
        }
        public List<Park> Parks { get { return _parks; } }
        public List<Server> Servers { get { return _servers;  } }
        public List<Role> Roles { get { return _roles; } }
        public List<LogicalRoot> LogicalRoots { get { return _logicalRoots; } }

        public Park GetPark(string name)
        {
            // Matching ignores case, so "Main" finds a park named "MAIN"; Find returns the first
            // match in list order, or null when none matches.
            return Parks.Find(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
