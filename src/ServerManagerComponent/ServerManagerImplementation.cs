/*
 * Acts as a client-side manager: it logs on to a server's token service, then reaches the deploy,
 * configuration, security and reporting services through proxies. Each proxy is built on demand
 * from the stored server, port and binding plus the shared BlaiseTokens.Current token holder.
 * Connect has to run first, because it stores the connection details, fetches tokens and records
 * which service versions the server supports. Later calls use DeployVersion and
 * ConfigurationVersion to pick operations and data-contract generations. Server park reads probe
 * each park's admin machines in parallel tasks and stamp every server with a status. Survey
 * installs validate the park, prepare a temporary package, rewrite its addresses and stream it
 * over REST while raising progress events.
 */
#pragma warning disable 1591
#pragma warning disable 618 // disable warnings for obsolete methods
namespace PritaNor.Blaise.ServerManagerComponent
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security;
    using System.Security.Claims;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Security;
    using System.Threading.Tasks;
    using System.ServiceModel;
    using System.Text.RegularExpressions;

    using PritaNor.Blaise.Administer.DataContract.Deploy;
    using PritaNor.Blaise.Administer.DataContract.Reporting;
    using PritaNor.Blaise.Administer.Deploy.ClientProxy;
    using PritaNor.Blaise.Administer.Package;
    using PritaNor.Blaise.Administer.Reporting.ClientProxy;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Runtime.Configuration.ClientProxy;
    using PritaNor.Blaise.Runtime.Configuration.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.Configuration;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Security.DataContract.Management;
    using PritaNor.Blaise.Security.Management.ClientProxy;
    using PritaNor.Blaise.Security.Management.IServiceContract;
    using PritaNor.Blaise.Security.Shared;
    using PritaNor.Blaise.Security.Tokens.ClientProxy;
    using PritaNor.Blaise.Security.DataContract.Tokens;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    using Role = PritaNor.Blaise.Security.DataContract.Management.Role;
    using File = System.IO.File;

    /// <summary>
    /// Holds the connection state (server, port, binding, credentials, detected versions) that
    /// every proxy factory below reads. No member locks that state. The parallel server park tasks
    /// only read it, through the proxy factories.
    /// </summary>
    public class ServerManagerImplementation : IManageable
    {
        public ServerManagerImplementation()
        {
            // ServicePointManager is static, so this certificate check applies to every HTTPS
            // request in the process, not just to this instance. A server certificate passes only
            // when there are no SSL policy errors at all.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, policyErrors) => policyErrors == System.Net.Security.SslPolicyErrors.None;
            // Any value other than "https" (compared ignoring case) makes the REST and async
            // addresses use http.
            Binding = "http";
            
            // Both versions start at the oldest level until Connect detects the server's real
            // versions.
            DeployVersion = SupportVersion.September2013;
            ConfigurationVersion = SupportVersion.September2013;
        }

        #region IManageable implementation
        #region ProgressChanged event
        /// <summary>
        /// Raised during package uploads with a whole percentage computed by UploadProgressChanged.
        /// A handler has to be attached before UploadAndInstallSurvey starts, because the upload
        /// stream is only wired to UploadProgressChanged when this event has subscribers at that
        /// moment.
        /// </summary>
        public event System.EventHandler<ProgressReportEventArgs> ProgressChanged;
        #endregion

        /// <summary>
        /// Raised by ValidateProxy, with null event args, whenever a proxy is created while its
        /// refresh token has expired. The proxy is still returned and used afterwards.
        /// </summary>
        public event EventHandler<EventArgs> RequireReconnect;

        /// <summary>
        /// Set by Connect and reset to empty by Disconnect. The configuration read methods test it
        /// together with Port to decide whether a connection exists.
        /// </summary>
        public string Server { get; set; }

        public int Port { get; set; }

        public string Binding { get; set; }

        /// <summary>
        /// Used for token requests, logout reporting, upload tokens and granting the park claim
        /// after a new park is added.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Turned into a plain string by NormalString whenever a token request or an upload needs
        /// it.
        /// </summary>
        public SecureString Password { get; set; }

        /// <summary>
        /// Not assigned anywhere in this class. ReadActionClaimsForUser and GetRoles(true) read it,
        /// so callers assign it themselves.
        /// </summary>
        public ClaimsPrincipal ClaimsPrincipal { get; set; }

        public bool MonoHost { get; set; }

        /// <summary>
        /// Selects which deploy and user-management operations are called. The ordered comparisons
        /// below (&gt;=, &lt;=) treat the SupportVersion values as running from oldest to newest.
        /// </summary>
        public SupportVersion DeployVersion { get; set; }

        /// <summary>
        /// Selects the configuration calls and ReadAllUsers2. Only updated when Connect is asked to
        /// contact the configuration service.
        /// </summary>
        public SupportVersion ConfigurationVersion { get; set; }

        /// <summary>
        /// Connects to the server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="port">The port.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>The result of the connection attempt</returns>
        public ConnectionResult Connect(string server, int port, string username, SecureString password)
        {
            // Uses rethrow false, so any failure comes back as ConnectionResult.Failure rather
            // than as an exception.
            return this.Connect(server, port, username, password, false);
        }

        public ConnectionResult Connect(
            string server,
            int port,
            string username,
            SecureString password,
            bool rethrow)
        {
            // Defaults to a non-mono host.
            return this.Connect(server, port, username, password, rethrow, false);
        }

        public ConnectionResult Connect(
            string server,
            int port,
            string username,
            SecureString password,
            bool rethrow,
            bool monoHost)
        {
            // Defaults to also detecting the configuration service version.
            return this.Connect(server, port, username, password, rethrow, monoHost, true);
        }

        /// <summary>
        /// Connects to the server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="port">The port.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>The result of the connection attempt</returns>
        public ConnectionResult Connect(
            string server,
            int port,
            string username,
            SecureString password,
            bool rethrow,
            bool monoHost,
            bool connectToConfigurationService)
        {
            // Success is only a starting value. Every path either assigns Success, NotAllowed or
            // Failure, or rethrows.
            var result = ConnectionResult.Success;

            // Store the details so we can use them in the other methods
            this.Server = server;
            this.Port = port;
            this.UserName = username;
            this.Password = password;
            this.MonoHost = monoHost;

            // The details above are stored before this try, so a failed attempt still leaves them
            // set. Token retrieval must come first, because every proxy created afterwards reads
            // BlaiseTokens.Current.
            try
            {
                // Let client proxy connect to STS and get tokens
                // If we don't retrieve the tokens we cannot continue
                this.RetrieveStsTokens(username, password);

                // Check if Deploy is running
                bool isRunning = this.CreateDeployProxy().IsInteractiveConnectionAllowed();
                // Reached only after both the token request and the deploy service call have
                // succeeded.
                Trace.TraceInformation("Connection success");

                // False means the deploy service answered but refuses interactive connections. The
                // versions then keep their previous values.
                if (isRunning)
                {
                    result = ConnectionResult.Success;
                    // DeployVersion is detected before the configuration version. Both detections
                    // fall back to September2013 when their version call fails, so a version error
                    // does not fail the connect itself.
                    this.DetermineDeployVersion();

                    if (connectToConfigurationService)
                    {
                        DetermineConfigurationVersion();
                    }
                }
                else
                {
                    result = ConnectionResult.NotAllowed;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are classified by their simple type name, so a subclass with another
                // name falls to the default branch. Errors from RetrieveStsTokens are plain
                // Exception objects and also land in default.
                switch (ex.GetType().Name)
                {
                    case "MessageSecurityException":
                        // For message-security faults the inner exception's message is traced when
                        // there is one. With rethrow, the outer exception is still the one that
                        // propagates.
                        if (ex.InnerException != null)
                        {
                            Trace.TraceError("Connection failed with message {0}", ex.InnerException.Message);
                            if (rethrow)
                            {
                                // A bare throw keeps the original exception object and its stack
                                // trace.
                                throw;
                            }
                        }
                        else
                        {
                            Trace.TraceError("Connection failed with message {0}", ex.Message);
                            if (rethrow)
                            {
                                throw;
                            }
                        }

                        result = ConnectionResult.Failure;
                        break;
                    // These three types share one handling: trace the message, then either rethrow
                    // or report Failure.
                    case "InvalidOperationException":
                    case "EndpointNotFoundException":
                    case "CommunicationObjectFaultedException":
                        Trace.TraceError("Connection failed with message {0}", ex.Message);
                        if (rethrow)
                        {
                            throw;
                        }

                        result = ConnectionResult.Failure;
                        break;
                    default:
                        {
                            Trace.TraceError("Connection failed with message {0}", ex.Message);
                            // Same outcome as the named cases: Failure without rethrow, the
                            // original exception with it.
                            if (!rethrow)
                            {
                                result = ConnectionResult.Failure;
                            }
                            else
                            {
                                throw;
                            }
                        }

                        break;
                }
            }

            Trace.TraceInformation("Connection {0}", result);
            return result;
        }

        private void ApplySecurityTokens(BlaiseTokens tokens)
        {
        }

        /// <summary>
        /// Gets an access and refresh token pair from the token service at the stored server and
        /// port, using the current Binding. A named request is sent when a user name is given, an
        /// anonymous token request otherwise. Any exception inside is traced and replaced by a new
        /// Exception that carries only the message, so the caller loses the original type. A
        /// response without an access token produces the fixed invalid-credentials message.
        /// </summary>
        private void RetrieveStsTokens(string username, SecureString password)
        {
            bool error = false;

            try
            {
                // Create the TokenProvider
                SecurityTokenServiceClientProxy proxy = this.CreateSecurityTokenServiceProxy(this.Binding, Server, Port);

                TokenResponse tokens = null;

                // If username is supplied: request a token
                // Else, get an anonymous token
                if (!string.IsNullOrEmpty(username))
                {
                    // The request reads this.UserName and this.Password, which Connect set to the
                    // same values as the parameters just before. A null or empty user name takes
                    // the anonymous branch.
                    tokens = proxy.RequestToken(
                        new AccessTokenRequest
                        {
                            Username = this.UserName,
                            Password = NormalString(this.Password)
                        });
                }
                else
                {
                    tokens = proxy.GetAnonymousToken();
                }

                // Check response
                if (tokens.AccessToken != null)
                {
                    // A new log-on: the retries of calls made with the earlier tokens (and this manager's earlier subscription) are dropped
                    BlaiseTokens.Current.DetachEventHandlers();
                    // Store in BlaiseTokens instance
                    BlaiseTokens.Current.UpdateTokens(tokens.AccessToken, tokens.RefreshToken);

                    // Feed the tokens to the ClientProxy
                    this.ApplySecurityTokens(BlaiseTokens.Current);

                    // Subscribe to token changes by underlying child proxies
                    BlaiseTokens.Current.TokensChanged += this.Proxy_TokensChanged;
                }
                else
                {
                    // No tokens returned: throw an error!
                    error = true;
                }
            }
            catch (Exception ex)
            {
                // Trace and give error feedback
                Trace.TraceWarning("Could not retrieve tokens from STS." + ex);
                // Only ex.Message survives the wrapping; that message is what Connect traces and,
                // with rethrow, what its caller sees.
                throw new Exception(ex.Message);
            }

            // Thrown after the try block, so this message does not pass through the catch above.
            if (error)
            {
                throw new Exception("Invalid username/password combination");
            }

        }
      
        /// <summary>
        /// Builds a configuration proxy and records its version. A failing version call falls back
        /// to September2013.
        /// </summary>
        private void DetermineConfigurationVersion()
        {
            IConfigurationService proxy = this.CreateConfigurationProxy();
            ConfigurationVersion = GetConfigurationVersion(proxy);
        }

        /// <summary>
        /// Same pattern for the deploy service; the result drives every DeployVersion branch below.
        /// </summary>
        private void DetermineDeployVersion()
        {
            var proxy = this.CreateDeployProxy();
            this.DeployVersion = GetDeployVersion(proxy);
        }

        /// <summary>
        /// Asks the deploy service for its version and maps it through GetSupportVersion. Any
        /// exception is traced at information level and yields the oldest level, September2013.
        /// </summary>
        public static SupportVersion GetDeployVersion(DeployServiceClientProxy proxy)
        {
            try
            {
                return GetSupportVersion(proxy.GetVersionResponse());
            }
            catch (Exception ex)
            {
                Trace.TraceInformation(ex.Message);
                return SupportVersion.September2013;
            }
        }

        /// <summary>
        /// Casts the proxy to IConfigurationServiceNovember2015 to reach GetVersionResponse. If
        /// either the cast or the call throws, the result is September2013.
        /// </summary>
        public static SupportVersion GetConfigurationVersion(IConfigurationService proxy)
        {
            try
            {
                return GetSupportVersion(((IConfigurationServiceNovember2015)proxy).GetVersionResponse());
            }
            catch (Exception ex)
            {
                Trace.TraceInformation(ex.Message);
                return SupportVersion.September2013;
            }
        }

        /// <summary>
        /// Maps the reported year and month onto the newest threshold it reaches. The checks run
        /// from newest to oldest, so the first hit wins. For example, 2016-04 fails the June 2016
        /// test (4 &lt; 6) and passes the March test, giving March201603. Likewise 2017-01 gives
        /// June2016, 2015-08 gives June2015 and 2014-10 gives September2014. 2014-08 and anything
        /// earlier give September2013. Only Year and Month of CurrentVersion are read.
        /// </summary>
        public static SupportVersion GetSupportVersion(VersionResponse versionResponse)
        {
            if ((versionResponse.CurrentVersion.Year > 2016) || (versionResponse.CurrentVersion.Year == 2016 && versionResponse.CurrentVersion.Month >= 6))
                {
                    return SupportVersion.June2016;
            }
            if ((versionResponse.CurrentVersion.Year > 2016) || (versionResponse.CurrentVersion.Year == 2016 && versionResponse.CurrentVersion.Month >= 3))
            {
                return SupportVersion.March201603;
            }

            if ((versionResponse.CurrentVersion.Year > 2015) || (versionResponse.CurrentVersion.Year == 2015 && versionResponse.CurrentVersion.Month >= 11))
            {
                return SupportVersion.November2015;
            }

            if ((versionResponse.CurrentVersion.Year > 2015) || (versionResponse.CurrentVersion.Year == 2015 && versionResponse.CurrentVersion.Month >= 6))
            {
                return SupportVersion.June2015;
            }

            if ((versionResponse.CurrentVersion.Year > 2014) || (versionResponse.CurrentVersion.Year == 2014 && versionResponse.CurrentVersion.Month >= 12))
            {
                return SupportVersion.December2014;
            }

            if ((versionResponse.CurrentVersion.Year > 2014) || (versionResponse.CurrentVersion.Year == 2014 && versionResponse.CurrentVersion.Month >= 9))
            {
                return SupportVersion.September2014;
            }


            return SupportVersion.September2013;
        }
        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        /// <returns>True if disconnected successfully</returns>
        public bool Disconnect()
        {
            // Logout is reported with validate false, so no RequireReconnect event fires while
            // disconnecting. Any failure is ignored, so the local reset below always runs.
            try
            {
                this.CreateSecurityProxy(false).ReportUserLogout(UserName);
            }
            catch (Exception)
            {
            }
            // Clearing the shared token holder affects every proxy that uses BlaiseTokens.Current.
            // Binding, MonoHost and ConfigurationVersion keep their values; only DeployVersion is
            // reset.
            BlaiseTokens.Current.ClearTokens();
            this.Server = string.Empty;
            this.Port = 0;
            this.UserName = string.Empty;
            this.Password = null;
            this.DeployVersion = SupportVersion.September2013;

            // Always true; a failed logout report is not reflected here.
            return true;
        }

        /// <summary>
        /// Returns a fresh instance. Nothing here connects it, so Connect still has to be called
        /// before the service methods.
        /// </summary>
        public static ServerManagerImplementation GetConnectedLocalServerManager()
        {
            return new ServerManagerImplementation();
        }

        /// <summary>
        /// Gets all the instrument names.
        /// </summary>
        /// <returns>A List containing all the instrumentnames.</returns>
        public InstrumentMeta[] ReadInstruments()
        {
            // TraceMethod logs the signature of the calling method; argument values are not
            // logged.
            this.TraceMethod();
            // A new deploy proxy is built for each call from the current Server, Port and Binding.
            return this.CreateDeployProxy().GetListOfInstruments();
        }

        public void DeactivateInstrument(InstrumentMeta instrument)
        {
            this.TraceMethod();
            this.CreateDeployProxy().DeactivateInstrument(instrument);
        }

        public void ActivateInstrument(InstrumentMeta instrument)
        {
            this.TraceMethod();
            this.CreateDeployProxy().ActivateInstrument(instrument);
        }

        public InstrumentConfiguration ReadInstrumentConfigurationSettings(InstrumentMeta instrument)
        {
            this.TraceMethod();
            InstrumentConfiguration settings = null;

            // An empty Server or a zero Port means Connect has not run or Disconnect cleared the
            // state. The method then returns null without calling any service.
            if (!string.IsNullOrEmpty(this.Server) && this.Port != 0)
            {
                // The cast to IConfigurationServiceMarch selects the contract generation that
                // returns InstrumentConfiguration.
                settings = ((IConfigurationServiceMarch)this.CreateConfigurationProxy()).GetInstrumentConfiguration(instrument.InstrumentId);
            }

            return settings;
        }

        public InstrumentConfiguration3 ReadInstrumentConfigurationSettings3(InstrumentMeta instrument)
        {
            this.TraceMethod();
            InstrumentConfiguration3 settings = null;

            if (!string.IsNullOrEmpty(this.Server) && this.Port != 0)
            {
                // Same connection check; the November 2015 contract returns the generation-3
                // shape.
                settings = ((IConfigurationServiceNovember2015)this.CreateConfigurationProxy()).GetInstrumentConfiguration3(instrument.InstrumentId);
            }

            return settings;
        }

        public InstrumentConfiguration201603 ReadInstrumentConfigurationSettings201603(InstrumentMeta instrument)
        {
            this.TraceMethod();
            InstrumentConfiguration201603 settings = null;

            if (!string.IsNullOrEmpty(Server) && Port != 0)
            {
                // Same connection check; the March 2016 contract returns the 201603 shape.
                settings = ((IConfigurationServiceMarch2016)CreateConfigurationProxy()).GetInstrumentConfiguration201603(instrument.InstrumentId);
            }

            return settings;
        }

        public IInstrumentConfiguration201603[] ReadAllConfigurationSettings()
        {
            this.TraceMethod();
            IInstrumentConfiguration201603[] settings = null;

            if (!string.IsNullOrEmpty(Server) && Port != 0)
            {
                var proxy = this.CreateConfigurationProxy();
                // June2016 and later use the 201606 call, and March201603 uses the March 2016
                // contract. Older versions, or no connection, leave the result null.
                if (ConfigurationVersion >= SupportVersion.June2016)
                {
                    settings = ((IConfigurationService)proxy).GetAllConfigurations201606();
                }
                else if (this.ConfigurationVersion >= SupportVersion.March201603)
                {
                    settings = ((IConfigurationServiceMarch2016)proxy).GetAllConfigurations();
                }
            }

            return settings;
        }

        public IMachineConfigurations201603[] GetMachineConfigurationsForPark(string serverparkname)
        {
            this.TraceMethod();
            IMachineConfigurations201603[] settings = null;

            if (!string.IsNullOrEmpty(Server) && Port != 0)
            {
                var proxy = this.CreateConfigurationProxy();
                // Same version choice as ReadAllConfigurationSettings, for the machines of one
                // park. Older servers get null.
                if (ConfigurationVersion >= SupportVersion.June2016)
                {
                    settings = ((IConfigurationService)proxy).GetMachineConfigurationsForPark201606(serverparkname);
                }
                else if (this.ConfigurationVersion >= SupportVersion.March201603)
                {
                    settings = ((IConfigurationServiceMarch2016)proxy).GetMachineConfigurationsForPark(serverparkname);
                }
            }

            return settings;
        }

        public ServerParkInstrumentConfiguration2 ReadInstrumentConfigurationSettingsForPark2(InstrumentMeta instrument)
        {
            this.TraceMethod();
            // Unlike the methods above, there is no connection check here. The instrument's id and
            // server park name identify the configuration, and the cast picks the contract
            // generation of the returned type.
            return ((IConfigurationServiceJune2013)this.CreateConfigurationProxy()).GetInstrumentConfigurationForPark2(instrument.InstrumentId, instrument.ServerPark);
        }

        public ServerParkInstrumentConfiguration3 ReadInstrumentConfigurationSettingsForPark3(InstrumentMeta instrument)
        {
            this.TraceMethod();
            return ((IConfigurationServiceNovember2015)this.CreateConfigurationProxy()).GetInstrumentConfigurationForPark3(instrument.InstrumentId, instrument.ServerPark);
        }

        public ServerParkInstrumentConfiguration201603 ReadInstrumentConfigurationSettingsForPark201603(InstrumentMeta instrument)
        {
            this.TraceMethod();
            return ((IConfigurationServiceMarch2016)this.CreateConfigurationProxy()).GetInstrumentConfigurationForPark201603(instrument.InstrumentId, instrument.ServerPark);
        }

        public ServerParkInstrumentConfiguration201606 ReadInstrumentConfigurationSettingsForPark201606(InstrumentMeta instrument)
        {
            this.TraceMethod();
            // Called directly on IConfigurationService, without a cast.
            return CreateConfigurationProxy().GetInstrumentConfigurationForPark201606(instrument.InstrumentId, instrument.ServerPark);
        }

        [Obsolete("Use ReadInstrumentConfigurationSettingsForPark2 instead")]
        public ServerParkInstrumentConfiguration ReadInstrumentConfigurationSettingsForPark(InstrumentMeta instrument)
        {
            this.TraceMethod();
            // Kept for callers of the first contract generation; the Obsolete attribute points
            // them to the generation-2 method.
            return ((IConfigurationServiceMarch)this.CreateConfigurationProxy()).GetInstrumentConfigurationForPark(instrument.InstrumentId, instrument.ServerPark);
        }

        public ServerParkDefinition2[] ReadServerGroups()
        {
            this.TraceMethod();
            var proxy = this.CreateDeployProxy();
            // The port check of the connected machine is taken once here and passed to every park
            // task. The master machine is therefore not asked again inside ProcessServerPark.
            var verify = proxy.VerifyPorts();

            var result = proxy.GetAllServerParkDefinitions2();
            // A null or empty park list skips the probing and is returned as it is.
            if (result != null && result.Length != 0)
            {
                // One task per park runs ProcessServerPark in parallel. Task.WaitAll blocks until
                // all have finished and surfaces any exception that escapes a task as an
                // AggregateException. Each task only changes the servers of its own park.
                Task.WaitAll((from x in result select Task.Factory.StartNew(() => this.ProcessServerPark(x, this.Server, verify))).ToArray());
            }

            return result;
        }

        /// <summary>
        /// Stamps a Status on the servers of one park by asking the deploy service, for each ADMIN
        /// machine, for its web server setting, its master address and its port check. All servers
        /// with that admin's name (compared ignoring case) become Broken, PortMismatch or Active,
        /// and a WEB server on that machine also gets ExtraInfo["Type"]. A failure while probing
        /// one admin marks only that admin Unreachable and moves on. At the end every server still
        /// without a status is marked Unreachable.
        /// </summary>
        private void ProcessServerPark(IServerParkDefinition serverpark, string master, string masterVerify)
        {
            // A null park or a null server list leaves nothing to do.
            if (serverpark != null && serverpark.GetServers() != null)
            {
                foreach (var admin in serverpark.GetServers().Where(server => server.Roles.Contains("ADMIN")))
                {
                    try
                    {
                        // A fresh proxy is built for each admin, so tasks running for other parks
                        // never share one.
                        var resultProxy = this.CreateDeployProxy();
                        resultProxy.GetRemoteDefinedRoles(admin.Name, admin.Port);
                        var commercial = resultProxy.GetRemoteCommercialWebserver2(serverpark.Name, admin.Name, admin.Port);
                        var mst = resultProxy.GetRemoteMasterAddress2(serverpark.Name, admin.Name, admin.Port);
                        string verify = null;
                        // Only the machine this manager is connected to reuses masterVerify; every
                        // other admin runs RemoteVerifyPorts. With master "srv01", an admin named
                        // "SRV01" reuses it, while "srv02" is checked remotely. Callers that pass
                        // an empty master force the remote check for every admin.
                        if (!StringComparer.InvariantCultureIgnoreCase.Equals(master, admin.Name))
                        {
                            verify = resultProxy.RemoteVerifyPorts(admin.Name, admin.Port);
                        }
                        else
                        {
                            verify = masterVerify;
                        }

                        serverpark.GetServers()
                            .Where(z => StringComparer.InvariantCultureIgnoreCase.Equals(z.Name, admin.Name))
                            .ToList()
                            .ForEach(
                                t =>
                                {
                                    // Statuses are checked in this order. A park whose
                                    // MasterAddress differs from the address the admin reports is
                                    // Broken. Otherwise, a port report naming any of the server's
                                    // roles gives PortMismatch (and is traced). An empty report,
                                    // or one naming none of the roles, gives Active. Contains is a
                                    // plain substring test, so a report mentioning DATAENTRY also
                                    // matches a role DATA.
                                    if (serverpark is IHasMasterAddress
                                        && !(serverpark as IHasMasterAddress).MasterAddress.Equals(mst))
                                    {
                                        t.Status = ServerStatus.Broken;
                                    }
                                    else if (!string.IsNullOrEmpty(verify))
                                    {
                                        if (t.Roles.Any(role => verify.Contains(role)))
                                        {
                                            Trace.TraceWarning(verify);
                                            t.Status = ServerStatus.PortMismatch;
                                        }
                                        else
                                        {
                                            t.Status = ServerStatus.Active;
                                        }
                                    }
                                    else
                                    {
                                        t.Status = ServerStatus.Active;
                                    }
                                });

                        // Only a server on this admin's machine that carries the WEB role (in any
                        // case) receives the web server data.
                        var commercialServer = serverpark.GetServers()
                            .Where(
                                z =>
                                StringComparer.InvariantCultureIgnoreCase.Equals(z.Name, admin.Name)
                                && z.Roles.Contains("WEB", StringComparer.OrdinalIgnoreCase))
                            .FirstOrDefault();

                        if (commercialServer != null)
                        {
                            // ExtraInfo is created on demand so the Type key can always be
                            // written.
                            if (commercialServer.ExtraInfo == null)
                            {
                                commercialServer.ExtraInfo = new Dictionary<string, string>();
                            }

                            Trace.TraceInformation(
                                "Found WEB role in {0} with CommercialWebserver data {1}", 
                                admin.Name, 
                                commercial);

                            // A value longer than four characters is kept as the Type and has to
                            // look like server:port:scheme, with scheme http, https or net.tcp;
                            // for example "web01:443:https" passes. If it does not match, the WEB
                            // server is marked Unreachable, overriding the status set above.
                            // Shorter or null values store the default type literal, which
                            // UploadAndInstallSurvey later compares against.
                            if (commercial != null && commercial.Length > 4)
                            {
                                commercialServer.ExtraInfo["Type"] = commercial;
                                if (!Regex.IsMatch(commercial, "(?<server>.*)[:](?<port>\\d*)[:](http(s|)|net.tcp)"))
                                {
                                    commercialServer.Status = "Unreachable";
                                }
                            }
                            else
                            {
                                commercialServer.ExtraInfo["Type"] = "Blaise";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // As one machine in a serverpark is unavailable, we mark it 
                        // as unreachable. validating for broken ports would lead to
                        // inaccurate markings (the broken port could lie on the unavailable computer)

                        admin.Status = ServerStatus.Unreachable;
                        // Only the admin entry itself is marked here. Other entries with the same
                        // machine name that have no status yet are handled by the final loop.
                        Trace.TraceInformation("{0} set to {1} because exception: {2}", admin.Name, admin.Status, ex.Message);
                    }
                }

                // Make sure all servers have a status
                foreach (var server in serverpark.GetServers().Where(server => string.IsNullOrEmpty(server.Status)))
                {
                    // Covers servers on machines without an ADMIN entry and same-machine servers
                    // missed by a failed probe, so every server ends up with some status.
                    server.Status = ServerStatus.Unreachable;
                    Trace.TraceInformation("Unchecked server {0} with roles {1} set to {2}", server.Name, String.Join(", ", server.Roles), server.Status);
                }

            }
        }

        public ServerParkDefinition2 ReadServerGroup(string nameOfServerPark)
        {
            // Status probing is on by default.
            return this.ReadServerGroup(nameOfServerPark, true);
        }

        public ServerParkDefinition2 ReadServerGroup(string nameOfServerPark, bool includeStatus)
        {
            this.TraceMethod();
            ServerParkDefinition2 result = null;
            // The park is looked up through a definition object that carries only its name.
            result = this.CreateDeployProxy().GetServerParkDefinition2(new ServerParkDefinition2 { Name = nameOfServerPark });

            if (includeStatus)
            {
                // Empty master and verify strings force a remote port check for every admin,
                // because no admin name matches an empty master.
                this.ProcessServerPark(result, string.Empty, string.Empty);
            }

            return result;
        }

        public string[] ReadServerGroupNames()
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetAllServerParkNames();
        }

        /// <summary>
        /// Verifies if the instrument can be added to the given serverpark
        /// </summary>
        /// <param name="manifest"></param>
        /// <param name="serverPark"></param>
        /// <returns></returns>
        public string CanAddSurvey(Manifest manifest, string serverPark)
        {
            // The survey root defaults to the manifest name when the runtime configuration gives
            // none. UploadAndInstallSurvey uses the same rule for index.html start pages.
            string rootname = manifest.RuntimeConfiguration.SurveyRoot;
            if (string.IsNullOrEmpty(rootname))
            {
                rootname = manifest.Name;
            }

            var proxy = this.CreateConfigurationProxy();

            var existingInstrument = (InstrumentConfiguration)null;

            // A failed lookup is swallowed and treated as no existing survey, so the check then
            // lets the install go ahead.
            try
            {
                existingInstrument = ((IConfigurationServiceMarch)proxy).GetInstrumentConfiguration(manifest.Id);
            }
            catch
            {
            }

            // Returns a message when the same id is already installed in a different park or under
            // a different root, both compared ignoring case. Null means the survey may be added.
            // For example, an existing survey in park "Alpha" with root "Survey1", checked against
            // target "ALPHA" with root "survey1", returns null.
            if (existingInstrument != null)
            {
                if (string.Compare(existingInstrument.ServerParkName, serverPark, true) != 0)
                {
                    return string.Format("This survey already exists in another serverpark {0}", existingInstrument.ServerParkName);
                }
                else if (string.Compare(existingInstrument.SurveyRoot, rootname, true) != 0)
                {
                    return string.Format("This survey already exists in another root {0}", rootname);
                }
            }

            return null;
        }

        /// <summary>
        /// Installs a survey package into a park in a fixed order. It validates the park's roles,
        /// produces a temporary single package and settles the manifest. It then refuses duplicates
        /// through CanAddSurvey, rewrites start-page addresses and streams the file to the REST
        /// upload endpoint. Only the temporary file is changed and uploaded, never the caller's
        /// file.
        /// </summary>
        public void UploadAndInstallSurvey(string packageFileName, ServerParkDefinition2 park, Manifest manifest)
        {
            this.TraceMethod();
            // A park without a server list is rejected up front, because every role check below
            // enumerates that list.
            if (park == null || park.Servers == null)
            {
                throw new ArgumentNullException("park");
            }

            // Validate environment
            var webServer =
                park.Servers.Where(x => x.Roles.Contains("WEB"))
                    .FirstOrDefault();
            // The fallback is assumed to be on port 80 with role WEB. It carries no ExtraInfo.
            if (webServer == null)
            {
                // Fall back to a local web server so that we can continue
                webServer = new ServerDefinition2 { Name = "localhost", Port = 80, Roles = new[] { "WEB" } };
            }

            // DATA, DATAENTRY and RESOURCE roles are all required. Roles are matched with an
            // exact, case-sensitive Contains on the role array.
            if (!park.Servers.Any(x => x.Roles.Contains("DATA")))
            {
                throw new ArgumentException(string.Format("No data server found in {0}", park.Name));
            }

            if (!park.Servers.Any(x => x.Roles.Contains("DATAENTRY")))
            {
                throw new ArgumentException(string.Format("No dataentry server found in {0}", park.Name));
            }

            if (!park.Servers.Any(x => x.Roles.Contains("RESOURCE")))
            {
                throw new ArgumentException(string.Format("No resource server found in {0}", park.Name));
            }

            // A DATAENTRY server on the same machine as the web server (exact name match) is
            // preferred. Otherwise the first DATAENTRY server in the list is used.
            var dataEntryServer = park.Servers.Where(x => x.Name.Equals(webServer.Name) && x.Roles.Contains("DATAENTRY"))
                .FirstOrDefault();

            if (dataEntryServer == null)
            {
                dataEntryServer = park.Servers.Where(x => x.Roles.Contains("DATAENTRY")).FirstOrDefault();
            }

            if (dataEntryServer == null)
            {
                throw new ArgumentException(string.Format("No admin server found in {0}", park.Name));
            }

            // Extract from multipackage to temporary file and overwrite package file with valid package
            string tempPackageFileName = null;
            // The upload source becomes either an item extracted from the multi-package or a
            // temporary copy of a single package.
            var package = Package.Open(packageFileName);
            if (package.IsMultiPackage)
            {
                // Get actual manifest and file
                var actualManifest = package.Items.Where(m => manifest != null && m.Name == manifest.Name).FirstOrDefault();
                if (actualManifest != null)
                {
                    tempPackageFileName = package.ExtractFile(actualManifest);
                }

                // If we do not know which package to install or we only have one package, install that
                if (manifest == null || package.Items.Count() == 1)
                {
                    tempPackageFileName = package.ExtractFile(package.Items.FirstOrDefault());
                }
            }
            else
            {
                // Create a temporary copy, because Package class deletes it when it has finished unpacking
                tempPackageFileName = Path.GetTempFileName();
                File.Copy(packageFileName, tempPackageFileName, true);
            }

            // Without a caller manifest, the manifest inside the package is used. With one, the
            // caller's manifest is written into the temporary package so the installed survey
            // carries those settings.
            if (manifest == null)
            {
                // Retrieve manifest from package
                manifest = IO.GetManifest(tempPackageFileName);
            }
            else
            {
                // Update the manifest inside the package
                IO.UpdateManifest(tempPackageFileName, manifest);
            }

            // Check if survey already exists
            string goahead = this.CanAddSurvey(manifest, park.Name);
            // A non-empty message from CanAddSurvey aborts the install with that message as an
            // ApplicationException.
            if (!string.IsNullOrEmpty(goahead))
            {
                throw new ApplicationException(goahead);
            }

            try
            {                
                // Address rewriting happens only when the manifest names an ASP start page.
                // Otherwise the package is uploaded unchanged.
                var startPage = manifest.RuntimeConfiguration.AspStartPageFile != null
                                    ? manifest.RuntimeConfiguration.AspStartPageFile.OriginalName
                                    : string.Empty;
               
                if (!string.IsNullOrEmpty(startPage))
                {
                    // A url was supplied, meaning that we need to change the index.html or .htm to point to the server
                    var serverName = !string.IsNullOrEmpty(webServer.ExternalName) ? webServer.ExternalName : webServer.Name;
                    var serverPort = webServer.Port;

                    if (webServer.ExtraInfo != null && webServer.ExtraInfo.ContainsKey("Type") && !StringComparer.InvariantCultureIgnoreCase.Equals(webServer.ExtraInfo["Type"], "blaise"))
                    {
                        if (!int.TryParse(webServer.ExtraInfo["Type"].Split(':').Last(), out serverPort))
                        {
                            serverPort = webServer.Port;
                        }
                    }

                    var loadbalancer = park.LoadBalancer;
                    // 8033 is the fallback data entry port, replaced by the data entry server's
                    // port when that is positive. Without a load balancer the port is always taken
                    // from that server.
                    var dataentryport = 8033;

                    if (dataEntryServer != null && dataEntryServer.Port > 0)
                    {
                        dataentryport = dataEntryServer.Port;
                    }

                    if (string.IsNullOrEmpty(loadbalancer))
                    {
                        loadbalancer = string.Format(
                            "http://{0}:{1}",
                            string.IsNullOrEmpty(dataEntryServer.ExternalName)
                                ? dataEntryServer.Name
                                : dataEntryServer.ExternalName,
                            dataEntryServer.Port);
                        dataentryport = dataEntryServer.Port;
                    }

                    // Check for index.html
                    if (startPage.Equals("index.html"))
                    {
                        // An index.html start page is rewritten with the survey root (defaulting
                        // to the manifest name), id, park, data entry port and load balancer. Any
                        // other start page is rewritten by its file name, with the id, park and
                        // load balancer.
                        var rootname = manifest.RuntimeConfiguration.SurveyRoot;
                        if (string.IsNullOrEmpty(rootname))
                        {
                            rootname = manifest.Name;
                        }

                        IO.ChangeAddresses(
                            tempPackageFileName, 
                            rootname, 
                            manifest.Id, 
                            park.Name, 
                            dataentryport,
                            loadbalancer);
                    }
                    else
                    {
                        // Change the urls inside the AspStartPageFile
                        IO.ChangeAddresses(
                            tempPackageFileName, 
                            startPage, 
                            string.Empty, 
                            string.Empty,
                            string.Empty, 
                            manifest.Id, 
                            park.Name, 
                            loadbalancer);
                    }
                }

                // The exact byte length is measured before opening, because the request streams
                // without buffering and needs a fixed ContentLength.
                var tempPackageLength = new FileInfo(tempPackageFileName).Length;

                using (var fileStream = File.OpenRead(tempPackageFileName))
                {
                    using (var progressStream = new StreamWithProgress(fileStream))
                    {
                        // UploadProgressChanged is only attached when someone listens to
                        // ProgressChanged now; handlers added later get no upload progress.
                        if (this.ProgressChanged != null)
                        {
                            progressStream.ProgressChanged += this.UploadProgressChanged;
                        }

                        // Upload package
                        this.UploadPackageUsingREST(
                            this.Server, 
                            this.Port, 
                            park.Name, 
                            manifest.Name, 
                            manifest.Id, 
                            this.UserName, 
                            NormalString(this.Password), 
                            progressStream, 
                            tempPackageLength);
                    }
                }
            }
            finally
            {
                // Runs even when the rewriting or the upload throws, so the temporary package is
                // removed once this try has been entered.
                if (File.Exists(tempPackageFileName))
                {
                    File.Delete(tempPackageFileName);
                }
            }
        }

        public void UploadAndInstallSurvey(string package, IServerParkDefinition park, Manifest manifest)
        {
            // Wraps any park definition in a ServerParkDefinition2 and continues with the main
            // overload.
            this.UploadAndInstallSurvey(package, new ServerParkDefinition2(park), manifest);
        }

        /// <summary>
        /// Fetches a new token pair, turning the plain password back into a SecureString, rather
        /// than reusing BlaiseTokens.Current. The access token is sent as a Bearer Authorization
        /// header.
        /// </summary>
        private void AddTokenToHeader(HttpWebRequest request, string server, int port, string username, string password)
        {
            var token = TokenProvider.GetBlaiseTokens(string.Empty, server, port, username, PritaNor.Blaise.Security.Security.ToSecureString(password));
            request.Headers.Add("Authorization", "Bearer " + token.AccessToken);
        }

        private void UploadPackageUsingREST(
            string server, 
            int port, 
            string serverpark,
            string instrumentname, 
            string instrumentid, 
            string username, 
            string password, 
            Stream package, 
            long length)
        {
            this.TraceMethod();

            // Create the web request
            var useServer = server;
            // Only a Binding equal to "https" (ignoring case) gives https. Every other value,
            // including null, gives http.
            var scheme = string.Compare(this.Binding, "https", true) == 0 ? "https" : "http";

            // The address is built from the scheme, server, port, park, instrument name and
            // instrument id. The scheme is format argument 5 but appears first in the address.
            var uri = new Uri(string.Format(
                "{5}://{0}:{1}/Blaise/Administer/Services/REST/{2}/{3}/{4}/uploadpackage", 
                useServer, 
                port, 
                serverpark,
                instrumentname, 
                instrumentid,
                scheme));

            var req = (HttpWebRequest)WebRequest.Create(uri);

            // Add the token to the header (and do not use basic authentication)
            this.AddTokenToHeader(req, server, port, username, password);

            req.Method = "POST";
            req.ContentType = "application/binary";
            // Write buffering is off so the file is streamed rather than held in memory. This only
            // works with ContentLength set, here to the length measured by the caller.
            req.AllowWriteStreamBuffering = false;
            req.ContentLength = length;
            req.PreAuthenticate = true;
            req.UnsafeAuthenticatedConnectionSharing = true;
            
            // Get request stream
            using (var str = req.GetRequestStream())
            {
                // Copy the data
                var buffer = new byte[4096];
                var bytesRead = 0;

                // Copies in 4096-byte chunks. Each Read on the progress stream raises a progress
                // event, including the final zero-byte read.
                while ((bytesRead = package.Read(buffer, 0, buffer.Length)) > 0)
                {
                    str.Write(buffer, 0, bytesRead);
                }
            }

            // On success the response body is not read; reaching the server without a WebException
            // is all that counts.
            try
            {
                using (var response = (HttpWebResponse)req.GetResponse())
                {
                    response.Close();
                }
            }
            catch (WebException e)
            {
                var errorResponse = e.Response as HttpWebResponse;
                // A WebException without an HTTP response, such as a connection failure, becomes
                // an ApplicationException with the original message.
                if (errorResponse == null)
                {
                    throw new ApplicationException(e.Message, e);
                }

                // The server's error body is traced. The throw sits in finally, so the
                // StatusDescription exception is raised even if reading the body fails.
                try
                {
                    using (var sr = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        Trace.TraceError("{0}:{1}{2}{3}", e.Message, errorResponse.StatusDescription, Environment.NewLine, sr.ReadToEnd());
                    }
                }
                finally
                {
                    throw new ApplicationException(errorResponse.StatusDescription, e);
                }
            }
        }

        /// <summary>
        /// Removes the instrument from the serverpark.
        /// </summary>
        public void DeleteSurvey(string instrumentName, string instrumentId, string park)
        {
            this.TraceMethod();
            // Only name, id and park are sent to identify the instrument to remove.
            var instr = new InstrumentMeta { InstrumentName = instrumentName, InstrumentId = instrumentId, ServerPark = park };
            this.CreateDeployProxy().RemoveInstrument(instr);
        }

        /// <summary>
        /// Adds or updates the server park definition.
        /// </summary>
        public void SaveServerParkDefinition(ServerParkDefinition2 park)
        {
            // The operation result is discarded here.
            this.SaveServerParkDefinition2(park);
        }

        /// <summary>
        /// Performs an update or an add. If the deploy service already knows the park (looked up
        /// with the definition itself), the park is updated. Otherwise it is added and the current
        /// user receives the park claim, so only newly added parks grant that claim.
        /// </summary>
        public ServerParkOperationResult SaveServerParkDefinition2(ServerParkDefinition2 park)
        {
            this.TraceMethod();
            ServerParkOperationResult result = null;

            var proxy = this.CreateDeployProxy();
            if (proxy.GetServerParkDefinition2(park) != null)
            {
                result = proxy.UpdateServerParkDefinition2(park);
            }
            else
            {
                result = proxy.AddServerParkDefinition2(park);
                this.CreateSecurityProxy().AddParkClaimToUser(park.Name, this.UserName);
            }

            return result;
        }

        public ServerParkOperationResult SaveServerParkDefinition2(ServerParkDefinition3 park)
        {
            this.TraceMethod();
            ServerParkOperationResult result = null;
            // At September2013 or older the park is converted to a ServerParkDefinition2 and saved
            // through that overload. Newer versions get the generation-3 Get, Update and Add
            // calls.
            if (this.DeployVersion <= SupportVersion.September2013)
            {
                result = this.SaveServerParkDefinition2(new ServerParkDefinition2(park));
            }
            else
            {
                var proxy = this.CreateDeployProxy();
                if (proxy.GetServerParkDefinition3(park) != null)
                {
                    result = proxy.UpdateServerParkDefinition3(park);
                }
                else
                {
                    result = proxy.AddServerParkDefinition3(park);
                    this.CreateSecurityProxy().AddParkClaimToUser(park.Name, this.UserName);
                }
            }

            return result;
        }

        public ServerParkOperationResult SaveServerParkDefinition2(ServerParkDefinition4 park)
        {
            this.TraceMethod();
            ServerParkOperationResult result = null;
            // At September2014 or older the park is converted to ServerParkDefinition3, and that
            // overload may convert it again. A September2013 server therefore ends up with a
            // ServerParkDefinition2 save.
            if (this.DeployVersion <= SupportVersion.September2014)
            {
                result = this.SaveServerParkDefinition2(new ServerParkDefinition3(park));
            }
            else
            {
                var proxy = this.CreateDeployProxy();
                if (proxy.GetServerParkDefinition4(park) != null)
                {
                    result = proxy.UpdateServerParkDefinition4(park);
                }
                else
                {
                    result = proxy.AddServerParkDefinition4(park);
                    this.CreateSecurityProxy().AddParkClaimToUser(park.Name, this.UserName);
                }
            }

            return result;
        }

        public ServerParkOperationResult SaveServerParkDefinition201603(ServerParkDefinition201603 park)
        {
            this.TraceMethod();
            ServerParkOperationResult result = null;
            // Falls back like the ServerParkDefinition4 overload, straight to
            // ServerParkDefinition3 at September2014 or older.
            if (this.DeployVersion <= SupportVersion.September2014)
            {
                result = this.SaveServerParkDefinition2(new ServerParkDefinition3(park));
            }
            else
            {
                var proxy = this.CreateDeployProxy();
                if (proxy.GetServerParkDefinition201603(park) != null)
                {
                    result = proxy.UpdateServerParkDefinition201603(park);
                }
                else
                {
                    result = proxy.AddServerParkDefinition201603(park);
                    this.CreateSecurityProxy().AddParkClaimToUser(park.Name, this.UserName);
                }
            }

            return result;
        }

        public void SaveServerParkDefinition(IServerParkDefinition park)
        {
            // The operation result is discarded here.
            this.SaveServerParkDefinition2(park);
        }

        public ServerParkOperationResult SaveServerParkDefinition2(IServerParkDefinition park)
        {
            // Picks the newest contract the detected DeployVersion allows. The object is reused
            // when it already has that type and converted otherwise. March201603 and later use
            // ServerParkDefinition201603, December2014 up to November2015 use
            // ServerParkDefinition4, and anything older goes through ServerParkDefinition3.
            if (this.DeployVersion >= SupportVersion.March201603)
            {
                if (park is ServerParkDefinition201603)
                {
                    return this.SaveServerParkDefinition201603(park as ServerParkDefinition201603);
                }

                return this.SaveServerParkDefinition201603(new ServerParkDefinition201603(park));
            }
            else if (this.DeployVersion >= SupportVersion.December2014)
            {
                if (park is ServerParkDefinition4)
                {
                    return this.SaveServerParkDefinition2(park as ServerParkDefinition4);
                }

                return this.SaveServerParkDefinition2(new ServerParkDefinition4(park));
            }
            else
            {
                // On the oldest servers any failure is swallowed and returned as a result carrying
                // a message. A null result is turned into one with Statuscode 0, so this branch
                // never returns null.
                try
                {
                    var result = this.SaveServerParkDefinition2(new ServerParkDefinition3(park));
                    return result ?? new ServerParkOperationResult { Statuscode = 0 };
                }
                catch
                {
                    return new ServerParkOperationResult { Message = "Serverpark didnt save on old server" };
                }
            }
        }

        /// <summary>
        /// Removes the server park definition.
        /// </summary>
        public void DeleteServerParkDefinition(ServerParkDefinition2 park)
        {
            this.DeleteServerParkDefinition2(park);
        }

        public ServerParkOperationResult DeleteServerParkDefinition2(ServerParkDefinition2 park)
        {
            this.TraceMethod();
            ServerParkOperationResult result = null;
            // The removal on the security side only runs when ConfigurationVersion is March201603
            // or later, and its failure is ignored. The deploy definition is then removed only if
            // the service still finds it; otherwise null is returned.
            if (this.ConfigurationVersion >= SupportVersion.March201603)
            {
                try
                {
                    this.CreateSecurityProxy().RemoveServerPark(park.Name);
                }
                catch
                {
                }
            }

            var proxy = this.CreateDeployProxy();
            if (proxy.GetServerParkDefinition2(park) != null)
            {
                result = proxy.RemoveServerParkDefinition2(park);
            }

            return result;
        }

        /// <summary>
        /// Finds the roles used by the RemoteAdministration service.
        /// </summary>
        /// <returns>List of roles.</returns>
        public RoleInfo[] ReadDefinedRoles()
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetDefinedRoles();
        }

        public RoleInfo[] ReadRemoteDefinedRoles(string remoteServer, int remotePort)
        {
            this.TraceMethod();
            // The connected deploy service relays the request to the named remote machine and
            // port.
            return this.CreateDeployProxy().GetRemoteDefinedRoles(remoteServer, remotePort);
        }

        public DeployServiceClientProxy CreateDeployProxy()
        {
            // Each factory builds a new proxy from the current Server, Port and
            // BlaiseTokens.Current, then runs ValidateProxy. That call may raise RequireReconnect,
            // but the proxy is still returned.
            var proxy = new DeployServiceClientProxy(this.Server, this.Port, BlaiseTokens.Current) { Binding = this.Binding };
            ValidateProxy(proxy);
            return proxy;
        }

        public PritaNor.Blaise.Administer.Deploy.ClientProxy.Async.DeployServiceClientSuperProxy CreateDeployProxyAsync()
        {
            // ServiceNames.DeployAddress is filled with server and port, and for an https Binding
            // the http text in the address becomes https.
            var address = string.Format(ServiceNames.DeployAddress, this.Server, this.Port);
            if (string.Compare(Binding, "https", true) == 0)
            {
                address = address.Replace("http", "https");
            }

            // Uses the binding from CreateBinding rather than a Binding string property.
            var proxy = new PritaNor.Blaise.Administer.Deploy.ClientProxy.Async.DeployServiceClientSuperProxy(this.CreateBinding(), address, BlaiseTokens.Current);
            ValidateProxy(proxy);
            return proxy;
        }

        public SecurityManagementServiceClientProxy CreateSecurityProxy(bool validate = true)
        {
            var proxy = new SecurityManagementServiceClientProxy(this.Server, this.Port, BlaiseTokens.Current);
            // Passing false skips the expired-refresh-token check, as Disconnect does.
            if (validate)
            {
                ValidateProxy(proxy);
            }
            return proxy;
        }

        // pattern to track changing tokens in proxies, used to update UI accordingly
        private void Proxy_TokensChanged(object sender, TokensChangedEventArgs e)
        {
            // Subscribed to BlaiseTokens.Current.TokensChanged in RetrieveStsTokens after each
            // successful token request.
            this.ApplySecurityTokens(BlaiseTokens.Current);
        }

        private void ValidateProxy(ITokenClientProxy proxy)
        {
            // The refresh token is only checked when RequireReconnect has a subscriber. Without
            // one, an expired refresh token is not reported here and the proxy is used as it is.
            if (this.RequireReconnect != null
                &&
                proxy.IsRefreshTokenExpired())
            {
                this.RequireReconnect.Invoke(this, null);
            }
        }

        public SecurityTokenServiceClientProxy CreateSecurityTokenServiceProxy(string server, int port)
        {
            return new SecurityTokenServiceClientProxy(server, port);
        }

        public SecurityTokenServiceClientProxy CreateSecurityTokenServiceProxy(string binding, string server, int port)
        {
            // This overload, which passes the binding, is the one RetrieveStsTokens uses.
            return new SecurityTokenServiceClientProxy(binding, server, port);
        }

        public IConfigurationService CreateConfigurationProxy()
        {
            var proxy = new ConfigurationServiceClientProxy(Server, Port, BlaiseTokens.Current, TimeSpan.Zero)
                            {
                                Binding = Binding
                            };

            ValidateProxy(proxy);

            return proxy;
        }

        public ReportingServiceClientProxy CreateReportingServiceProxy()
        {
            var proxy = new ReportingServiceClientProxy(Server, Port, BlaiseTokens.Current);
            ValidateProxy(proxy);
            return proxy;
        }

        public void UploadProgressChanged(
            object sender,
            StreamWithProgress.ProgressChangedEventArgs args)
        {
            // Runs once per progress event, so each 4096-byte chunk of an upload writes a trace
            // line.
            this.TraceMethod();
            if (this.ProgressChanged != null)
            {
                // The multiplication and division run on long values. So 1,500 of 4,096 bytes
                // gives 150,000 / 4,096 = 36, not 36.6. The value is capped at 100. When nothing
                // has been read yet, or the count exceeds the length, an event with default
                // arguments is raised instead.
                if (args.Length >= args.BytesRead && args.BytesRead != 0)
                {
                    double procent = (args.BytesRead * 100) / args.Length;
                    if (procent > 100)
                    {
                        procent = 100;
                    }

                    var e = new ProgressReportEventArgs(System.Convert.ToInt32(procent));
                    this.ProgressChanged(this, e);
                }
                else
                {
                    this.ProgressChanged(this, new ProgressReportEventArgs());
                }
            }
        }

        public void ReinstallSurvey(string server, string survey, string parkName)
        {
            this.TraceMethod();

            // Reading the parks runs the full status probing of ReadServerGroups first. The park,
            // survey (by id or name) and machine (by name with the ADMIN role) are all matched
            // ignoring case.
            var park = this.ReadServerGroups().Where(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, parkName)).FirstOrDefault();
            // Trace.Assert reports a failed lookup through the trace listeners; it does not stop
            // the method as a null check would.
            Trace.Assert(park != null, "Unable to find park with name " + parkName);

            var instrument =
                this.ReadInstruments()
                    .Where(x => StringComparer.OrdinalIgnoreCase.Equals(x.InstrumentId, survey) || StringComparer.OrdinalIgnoreCase.Equals(x.InstrumentName, survey))
                    .FirstOrDefault();

            Trace.Assert(instrument != null, "Unable to find survey " + survey);

            var machine = park.Servers.Where(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, server) && x.Roles.Contains("ADMIN")).FirstOrDefault();
            Trace.Assert(machine != null, "Unable to find machine with name " + server);
            // Deploys the existing instrument to that single machine only.
            this.CreateDeployProxy().DeployInstrumentToTargetOnly2(instrument, machine);
        }

        public User2[] ReadAllUsers2()
        {
            this.TraceMethod();
            try
            {
                var sqlResponse = new User2[0];

                var proxy = this.CreateSecurityProxy();

                // ConfigurationVersion decides here: March201603 and later return the server's
                // User2 list. Older servers are read through ReadAllUsers and converted one by
                // one.
                if (ConfigurationVersion >= SupportVersion.March201603)
                {
                    sqlResponse = proxy.GetAllUsers2();
                }
                else
                {
                    sqlResponse = ReadAllUsers().Select(u => ConvertToUser2(u)).ToArray();
                }

                return sqlResponse;
            }
            catch (MessageSecurityException securityException)
            {
                // MessageSecurityException, probably because it just wasn't called right
                if (securityException.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", securityException.InnerException.Message);
                    // For message-security faults that have an inner exception, the caller
                    // receives that inner exception instead of the wrapper.
                    throw securityException.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", securityException.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        public User[] ReadAllUsers()
        {
            this.TraceMethod();
            try
            {
                var sqlResponse = new User[0];

                var proxy = this.CreateSecurityProxy();

                // Always uses the first-generation user call, whatever the detected versions.
                sqlResponse = proxy.GetAllUsers();

                return sqlResponse;
            }
            catch (MessageSecurityException securityException)
            {
                // MessageSecurityException, probably because it just wasn't called right
                if (securityException.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", securityException.InnerException.Message);
                    throw securityException.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", securityException.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Copies the secret into unmanaged Unicode memory, reads it into a managed string, then
        /// zeroes and frees the unmanaged copy in the finally block. Null gives null, and an empty
        /// secret gives an empty string without touching unmanaged memory. The returned value is an
        /// ordinary managed string.
        /// </summary>
        public static string NormalString(SecureString securePassword)
        {
            if (securePassword == null)
            {
                return null;
            }

            // Return an empty string if the secure string is empty
            if (securePassword.Length == 0)
            {
                return string.Empty;
            }

            IntPtr bstr = IntPtr.Zero;

            try
            {
                bstr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(bstr);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(bstr);
            }
        }

        public void CreateUser2(User2 userToCreate)
        {
            this.TraceMethod();
            try
            {
                var proxy = this.CreateSecurityProxy();

                // Unlike ReadAllUsers2, DeployVersion chooses between the User2 call and the
                // converted User call; UpdateUser2 and DeleteUser2 do the same.
                if (this.DeployVersion >= SupportVersion.March201603)
                {
                    proxy.CreateUser2(userToCreate);
                }
                else
                {
                    proxy.CreateUser(ConvertToUser(userToCreate));
                }
            }
            catch (Exception ex)
            {
                // Any exception with an inner exception is replaced by that inner one, not only
                // message-security faults.
                if (ex.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", ex.InnerException.Message);
                    throw ex.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        public void CreateUser(User userToCreate)
        {
            this.TraceMethod();
            try
            {
                this.CreateSecurityProxy().CreateUser(userToCreate);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", ex.InnerException.Message);
                    throw ex.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Only Description, Name, Password, Roles and ServerParks are assigned, in both directions
        /// of conversion.
        /// </summary>
        public static User ConvertToUser(User2 user)
        {
            return new User
            {
                Description = user.Description,
                Name = user.Name,
                Password = user.Password,
                Roles = user.Roles,
                ServerParks = user.ServerParks
            };
        }

        public static User2 ConvertToUser2(User user)
        {
            return new User2
            {
                Description = user.Description, 
                Name = user.Name, 
                Password = user.Password,
                Roles = user.Roles, 
                ServerParks = user.ServerParks
            };
        }

        public void UpdateUser2(User2 userToUpdate)
        {
            this.TraceMethod();
            try
            {
                var proxy = this.CreateSecurityProxy();

                if (this.DeployVersion >= SupportVersion.March201603)
                {
                    proxy.UpdateUser2(userToUpdate);
                }
                else
                {
                    proxy.UpdateUser(ConvertToUser(userToUpdate));
                }
            }
            catch (MessageSecurityException securityException)
            {
                // MessageSecurityException, probably because it just wasn't called right
                if (securityException.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", securityException.InnerException.Message);
                    throw securityException.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", securityException.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        public void UpdateUser(User userToUpdate)
        {
            this.TraceMethod();
            try
            {
                this.CreateSecurityProxy().UpdateUser(userToUpdate);
            }
            catch (MessageSecurityException securityException)
            {
                // MessageSecurityException, probably because it just wasn't called right
                if (securityException.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", securityException.InnerException.Message);
                    throw securityException.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", securityException.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        public void DeleteUser(User userToDelete)
        {
            this.TraceMethod();
            try
            {
                this.CreateSecurityProxy().RemoveUser(userToDelete);
            }
            catch (MessageSecurityException securityException)
            {
                // MessageSecurityException, probably because it just wasn't called right
                if (securityException.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", securityException.InnerException.Message);
                    throw securityException.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", securityException.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        public void DeleteUser2(User2 userToDelete)
        {
            this.TraceMethod();
            try
            {
                var proxy = this.CreateSecurityProxy();

                if (this.DeployVersion >= SupportVersion.March201603)
                {
                    proxy.RemoveUser2(userToDelete);
                }
                else
                {
                    proxy.RemoveUser(ConvertToUser(userToDelete));
                }
            }
            catch (MessageSecurityException securityException)
            {
                // MessageSecurityException, probably because it just wasn't called right
                if (securityException.InnerException != null)
                {
                    Trace.TraceError("Connection failed with message {0}", securityException.InnerException.Message);
                    throw securityException.InnerException;
                }

                Trace.TraceError("Connection failed with message {0}", securityException.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Connection failed with message {0}", ex.Message);
                throw;
            }
        }

        public void ChangePassword(string username, string oldpassword, string newpassword)
        {
            this.TraceMethod();
            // Both passwords are passed as plain strings.
            this.CreateSecurityProxy().ChangePassword(username, oldpassword, newpassword);
        }

        public string[] ReadActionClaimsForUser()
        {
            this.TraceMethod();
            string[] results = new string[0];

            // Collects the values of all claims whose type equals the action claim type string
            // used here. No principal, or no such claims, gives an empty array, never null.
            if (this.ClaimsPrincipal != null)
            {
                var actions = this.ClaimsPrincipal.Claims.Where(cl => cl.Type == "http://schemas.blaise.nl/identity/claims/action").ToList();
                if (actions.Any())
                {
                    results = actions.Select(cl => cl.Value).ToArray();
                }
            }

            return results;
        }
        /// <summary>
        /// Reads serverpark path
        /// </summary>
        /// <returns>string speciying serverpark path of null when not serverpark is selected</returns>
        public string ReadSurveyPath(string serverparkname)
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetSurveyPath(serverparkname);
        }

        /// <summary>
        /// The binding carries no message or transport security and no client credential type.
        /// CreateDeployProxyAsync pairs it with BlaiseTokens.Current.
        /// </summary>
        public System.ServiceModel.Channels.Binding CreateBinding()
        {
            var binding = new LargeMessageBasicSecureHttpBinding(BasicHttpSecurityMode.None);
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            return binding;
        }
        public void UpdateDefinedRoles(string[] roles)
        {
            this.TraceMethod();
            this.CreateDeployProxy().UpdateDefinedRoles(roles);
        }

        public string ReadCommercialWebServer(string serverpark)
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetCommercialWebserver2(serverpark);

        }

        public InstrumentRuntimeParameterValues ReadInstrumentRuntimeParameterValues(string instrumentId)
        {
            this.TraceMethod();
            // Uses the March contract and has no connection check.
            return ((IConfigurationServiceMarch)this.CreateConfigurationProxy()).GetInstrumentRuntimeParameterValues(instrumentId);
        }

        public string[] ReadIpAddresses(string machinename)
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetIpAddresses(machinename);
        }

        private void TraceMethod()
        {
            // Frame 1 of a new stack trace is the method that called TraceMethod. Parameter
            // declarations (type and name) are logged, not their values.
            var method = new StackTrace().GetFrame(1).GetMethod();
            var parameters = method.GetParameters();
            Trace.TraceInformation("Method {0}({1})", method, String.Join(", ", parameters.Select(x => x.ToString())));
        }

        /// <summary>
        /// Syncs the roots and ports on the target machine with the ones on the source machine
        /// </summary>
        public string SyncPorts()
        {
            TraceMethod();
            return this.CreateDeployProxy().SyncPorts();
        }

        public string RemoteSyncPorts(string remoteServer, int remotePort)
        {
            TraceMethod();
            string result = null;

            // Both names are resolved through DNS and the canonical host names are compared
            // exactly. An unresolvable name makes GetHostEntry throw before any sync is attempted.
            var localhost = Dns.GetHostEntry(Server).HostName;
            var remotehost = Dns.GetHostEntry(remoteServer).HostName;

            // When both resolve to the same host, the local SyncPorts runs. Any other host goes
            // through the deploy service's remote call.
            if (localhost == remotehost)
            {
                result = this.SyncPorts();
            }
            else
            {
                result = this.CreateDeployProxy().RemoteSyncPorts(remoteServer, remotePort);
            }

            return result;
        }

        public Root[] ReadLogicalRoots()
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetLogicalRoots();
        }

        public Root[] ReadRemoteLogicalRoots(string remoteServer, int remotePort)
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetRemoteLogicalRoots(remoteServer, remotePort);
        }

        public void CreateLogicalRoot(Root rootToCreate)
        {
            this.TraceMethod();
            this.CreateDeployProxy().AddLogicalRoot(rootToCreate);
        }

        public void UpdateLogicalRoot(Root rootToUpdate)
        {
            this.TraceMethod();
            this.CreateDeployProxy().UpdateLogicalRoot(rootToUpdate);
        }

        public void DeleteLogicalRoot(Root rootToDelete)
        {
            this.TraceMethod();
            this.CreateDeployProxy().RemoveLogicalRoot(rootToDelete);
        }

        public Website[] ReadWebsites()
        {
            this.TraceMethod();
            return this.CreateDeployProxy().GetWebsites();
        }

        public ServermanagerMode Mode { get; set; }

        /// <summary>
        /// Read-only, forward-only wrapper that counts the bytes read from a FileStream. After each
        /// Read it raises ProgressChanged with the running total and the length captured at
        /// construction. Disposing it does not close the wrapped file; the upload code's own using
        /// block does that. Seeking, writing, SetLength and the Length getter throw, so it only
        /// suits a consumer that reads to the end, like the upload copy loop.
        /// </summary>
        public class StreamWithProgress : Stream
        {
            private readonly FileStream file;
            private readonly long length;
            private long bytesRead;

            public StreamWithProgress(FileStream file)
            {
                this.file = file;
                // Captured once here. Events report this value, while GetProgress reads
                // file.Length again.
                this.length = file.Length;
                this.bytesRead = 0;

                if (this.ProgressChanged != null)
                {
                    this.ProgressChanged(
                        this, 
                        new ProgressChangedEventArgs(this.bytesRead, this.length));
                }
            }

            public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

            public override int Read(byte[] buffer, int offset, int count)
            {
                int bytesReallyRead = this.file.Read(buffer, offset, count);

                // Adds the count actually returned, which can be less than requested. The event
                // also fires when Read returns 0 at end of file, reporting the full total again.
                this.bytesRead += bytesReallyRead;
                if (this.ProgressChanged != null)
                {
                    this.ProgressChanged(
                        this, 
                        new ProgressChangedEventArgs(this.bytesRead, this.length));
                }

                return bytesReallyRead;
            }

            /// <summary>
            /// Calculates the progress.
            /// </summary>
            /// <returns>A number between 0 and 1</returns>
            public double GetProgress()
            {
                // Returns a fraction: 2,048 of 4,096 bytes gives 0.5. An empty file gives 0.0 / 0,
                // which in floating point is NaN rather than an exception.
                return this.bytesRead * 1.0 / this.file.Length;
            }

            public override bool CanRead
            {
                get { return true; }
            }

            public override bool CanSeek
            {
                get { return false; }
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override void Flush()
            {
            }

            public override long Length
            {
                get
                {
                    throw new Exception("The method or operation is not implemented.");
                }
            }

            public override long Position
            {
                get
                {
                    // Reports the bytes read so far; setting the position throws.
                    return this.bytesRead;
                }

                set
                {
                    throw new Exception("The method or operation is not implemented.");
                }
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public override void SetLength(long value)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            #region Nested type: ProgressChangedEventArgs

            /// <summary>
            /// Public fields carry the running total and the total length; UploadProgressChanged
            /// reads both.
            /// </summary>
            public class ProgressChangedEventArgs : EventArgs
            {
                public long BytesRead;
                public long Length;

                public ProgressChangedEventArgs(long BytesRead, long Length)
                {
                    this.BytesRead = BytesRead;
                    this.Length = Length;
                }
            }
            #endregion
        }

        public IServerParkDefinition[] ReadServerGroups2()
        {
            this.TraceMethod();
            var proxy = this.CreateDeployProxy();

            // Dispatches on the exact DeployVersion. September2013 delegates to ReadServerGroups,
            // September2014 uses generation 3, December2014 through November2015 use generation 4,
            // and March201603 and later use 201603.
            if (this.DeployVersion == SupportVersion.September2013)
            {
                return this.ReadServerGroups();
            }

            var verify = string.Empty;

            IServerParkDefinition[] result = null;

            if (this.DeployVersion == SupportVersion.September2014)
            {
                result = proxy.GetAllServerParkDefinitions3();
            }
            else if (this.DeployVersion == SupportVersion.December2014 || this.DeployVersion == SupportVersion.June2015 || this.DeployVersion == SupportVersion.November2015)
            {
                result = proxy.GetAllServerParkDefinitions4();
            }
            else if (this.DeployVersion >= SupportVersion.March201603)
            {
                result = proxy.GetAllServerParkDefinitions201603();
            }

            // Here the port check runs after the park read. Every park is then probed in parallel,
            // as in ReadServerGroups.
            verify = proxy.VerifyPorts();

            if (result != null && result.Length != 0)
            {
                Task.WaitAll((from x in result select Task.Factory.StartNew(() => this.ProcessServerPark(x, this.Server, verify))).ToArray());
            }

            return result;
        }

        public IServerParkDefinition ReadServerGroup2(string nameOfServerPark, bool includeStatus)
        {
            this.TraceMethod();
            // Same version dispatch for a single park looked up by name. A version that matches no
            // branch leaves the result null; ProcessServerPark ignores a null park, and null is
            // returned.
            if (this.DeployVersion == SupportVersion.September2013)
            {
                return this.ReadServerGroup(nameOfServerPark, includeStatus);
            }

            IServerParkDefinition result = null;
            var proxy = this.CreateDeployProxy();
            if (this.DeployVersion == SupportVersion.September2014)
            {
                result = proxy.GetServerParkDefinition3(new ServerParkDefinition3 { Name = nameOfServerPark });
            }
            else if (this.DeployVersion == SupportVersion.December2014 || this.DeployVersion == SupportVersion.June2015 || DeployVersion == SupportVersion.November2015)
            {
                result = proxy.GetServerParkDefinition4(new ServerParkDefinition4 { Name = nameOfServerPark });
            }
            else if (this.DeployVersion >= SupportVersion.March201603)
            {
                result = proxy.GetServerParkDefinition201603(new ServerParkDefinition201603 { Name = nameOfServerPark });
            }

            if (includeStatus)
            {
                this.ProcessServerPark(result, string.Empty, string.Empty);
            }

            return result;
        }

        public IServerParkDefinition ReadServerGroup2(string nameOfServerPark)
        {
            return this.ReadServerGroup2(nameOfServerPark, true);
        }

        public IRoleInfo[] ReadDefinedRoles2()
        {
            this.TraceMethod();

            // September2013 and September2014 return the first role list through ReadDefinedRoles;
            // later versions use GetDefinedRoles2.
            if (this.DeployVersion == SupportVersion.September2013 || this.DeployVersion == SupportVersion.September2014)
            {
                return this.ReadDefinedRoles();
            }

            return this.CreateDeployProxy().GetDefinedRoles2();
        }

        public IRoleInfo[] ReadRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding)
        {
            this.TraceMethod();
            // remoteBinding is only passed on the newer call; the older path drops it.
            if (this.DeployVersion == SupportVersion.September2013 || this.DeployVersion == SupportVersion.September2014)
            {
                return this.ReadRemoteDefinedRoles(remoteServer, remotePort);
            }

            return this.CreateDeployProxy().GetRemoteDefinedRoles2(remoteServer, remotePort, remoteBinding);
        }

        public ReportingInfo GetReportingInfoForSurvey(Guid instrumentId, string serverpark)
        {
            this.TraceMethod();
            return this.CreateReportingServiceProxy().GetReportingInfoForSurvey(instrumentId, serverpark);
        }

        public Role[] GetRoles(bool onlyAllowedRoles = false)
        {
            var proxy = CreateSecurityProxy();
            // With onlyAllowedRoles the role list is filtered by the static helper against
            // ClaimsPrincipal, so that property must be assigned first.
            if (onlyAllowedRoles)
            {
                return SecurityManagementServiceClientProxy.GetAllowedRoles(this.ClaimsPrincipal, proxy).ToArray();
            }

            return proxy.GetRoles();
        }

        public Role GetRole(long roleId)
        {
            return CreateSecurityProxy().GetRole(roleId);
        }

        public void UpdateRole(Role role)
        {
            CreateSecurityProxy().UpdateRole(role);
        }

        public void UpdateRolePermissions(long roleId, ActionPermission[] permissions)
        {
            CreateSecurityProxy().UpdateRolePermissions(roleId, permissions);
        }

        public long CreateRole(Role role)
        {
            return CreateSecurityProxy().CreateRole(role);
        }

        public void DeleteRole(Role role)
        {
            // Deletes by the role's Id only.
            CreateSecurityProxy().DeleteRole(role.Id);
        }

        public void DeleteRole(long roleId)
        {
            CreateSecurityProxy().DeleteRole(roleId);
        }

        public IUser201606[] ReadAllUsers201606()
        {
            // The 201606 user calls are made without any version check or error translation,
            // unlike the older user methods.
            return this.CreateSecurityProxy().GetAllUsers201606();
        }

        public IUser201606 ReadUser201606(string userName)
        {
            return this.CreateSecurityProxy().GetUser201606(userName);
        }

        public void CreateUser201606(User201606 userToCreate)
        {
            this.CreateSecurityProxy().CreateUser201606(userToCreate);
        }

        public void UpdateUser201606(User201606 userToUpdate)
        {
            this.CreateSecurityProxy().UpdateUser201606(userToUpdate);
        }

        public void DeleteUser201606(IUser201606 userToDelete)
        {
            var proxy = this.CreateSecurityProxy();
            // Dispatches on the runtime type, testing User201606 first, then User2, then User. The
            // first match wins, and an object of any other type is ignored without a call.
            if (userToDelete is User201606)
            {
                proxy.RemoveUser201606(userToDelete as User201606);
            }
            else if (userToDelete is User2)
            {
                proxy.RemoveUser2(userToDelete as User2);
            }
            else if (userToDelete is User)
            {
                proxy.RemoveUser(userToDelete as User);
            }
        }
    }
    #endregion
}
