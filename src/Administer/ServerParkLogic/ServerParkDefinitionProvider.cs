/*
 * Loads a server park definition by name, either from a remote deploy service or from local read
 * logic. In the remote path, a proxy is created with a service token and set up for TCP. The
 * version the service reports is then reduced to a small integer, and that integer chooses which
 * contract and request type fetches the definition.
 */
using System;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.ClientProxy;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Administer.ServerParkLogic
{
    public static class ServerParkDefinitionProvider
    {
        public static IServerParkDefinition GetServerParkdefinition(string name, bool useDeployService)
        {
            IServerParkDefinition serverPark = null;
            if (useDeployService)
            {
                const int timeout = 1200000;
                var proxy = new DeployServiceClientProxy(TokenProvider.GetServiceToken());
                proxy.SetupTcp("Blaise Administer", timeout, timeout);
                // The version must be known before the fetch because it selects the request form.
                // A failed version query yields 0, which falls through to the oldest call.
                var version = GetVersion(proxy);
                serverPark = GetServerPark(proxy, name, version);
            }
            else
            {
                ServerParkReadLogic serverParkRead = new ServerParkReadLogic();
                serverPark = serverParkRead.ReadServerParkDefinition(name);
            }
            return serverPark;
        }

        internal static IServerParkDefinition GetServerPark(IDeployService proxy, string serverparkName, int version)
        {            
            // Checked from newest to oldest. Any value other than 1, 2 or 3, including 0, reaches
            // the final call. Each older branch casts the proxy to a narrower interface, and the
            // cast throws if the proxy does not implement it.
            if(version == 3)
            {
                return proxy.GetServerParkDefinition201603(new ServerParkDefinition201603
                {
                    Name = serverparkName
                });
            }
            if (version == 2)
            {
                return ((IDeployServiceDecember2)proxy).GetServerParkDefinition4(new ServerParkDefinition4
                {
                    Name = serverparkName
                });
            }
            if (version == 1)
            {
                return ((IDeployServiceSeptember2)proxy).GetServerParkDefinition3(new ServerParkDefinition3
                {
                    Name = serverparkName
                });
            }
            return ((IDeployServiceDecember)proxy).GetServerParkDefinition2(new ServerParkDefinition2
            {
                Name = serverparkName
            });
        }

        internal static int GetVersion(IDeployService proxy)
        {
            // Stays 0 for years below those checked, and for a month other than the two listed in
            // the first checked year.
            int version = 0;

            // Any exception maps to 0, including a failed cast to the interface that provides
            // GetVersionResponse, so the caller still tries the oldest request form.
            try
            {
                Runtime.DataContract.Common.State.VersionInfo versionInfo = ((IDeployServiceSeptember2)proxy).GetVersionResponse().CurrentVersion;
                if (versionInfo.Year == 2014)
                {
                    if (versionInfo.Month == 9)
                        version = 1; //september2014                    
                    else if (versionInfo.Month == 12)
                        version = 2; //december2014
                }
                else if (versionInfo.Year == 2015)
                    version = 2; //december 2014
                else if (versionInfo.Year > 2015)
                    version = 3;

                return version;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
