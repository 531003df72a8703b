/*
 * Holds one session service proxy per server park name, so a proxy created for a park can be
 * looked up and reused.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.App.SessionData
{
    internal class ServerParkSessionProxies
    {
        private Dictionary<string, Blaise.Runtime.Session.IServiceContract.ISessionService> _dictionary;

        internal ServerParkSessionProxies()
        {
            _dictionary = new Dictionary<string, Blaise.Runtime.Session.IServiceContract.ISessionService>();
        }

        internal bool ContainsKey(string serverPark)
        {
            return _dictionary.ContainsKey(serverPark);
        }

        /// <summary>
        /// Dictionary.Add throws for a server park already present, so check ContainsKey before
        /// adding.
        /// </summary>
        internal void Add(string serverPark, Blaise.Runtime.Session.IServiceContract.ISessionService proxy)
        {
            _dictionary.Add(serverPark, proxy);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown park; matching is case-sensitive with the
        /// default string comparer.
        /// </summary>
        internal Blaise.Runtime.Session.IServiceContract.ISessionService Proxy(string serverPark)
        {
            return _dictionary[serverPark];
        }
    }
}
