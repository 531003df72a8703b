/*
 * Describes a named server park with a location and website name; its servers are read and
 * replaced through methods, and ServerParkDefinition201603's SetServers turns each one into a new
 * ServerDefinition3.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IServerParkDefinition
	{
		string Name { get; set; }
		string Location { get; set; }
		string WebsiteName { get; set; }
		IEnumerable<IServerDefinition> GetServers();
		void SetServers(IEnumerable<IServerDefinition> servers);
	}
}
