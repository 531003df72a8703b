/*
 * Describes one server by its names, IPv4 and IPv6 address strings, port, role names, status text
 * and a string-to-string dictionary of extra details.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IServerDefinition
	{
		string Name { get; set; }
		string ExternalName { get; set; }
		string IPAddressV4 { get; set; }
		string IPAddressV6 { get; set; }
		int Port { get; set; }
		string[] Roles { get; set; }
		string Status { get; set; }
		Dictionary<string,string> ExtraInfo { get; set; }
	}
}
