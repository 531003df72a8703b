using System;
using System.Linq;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using System.Collections.Generic;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Administer.Deploy.Shared;
using System.IO;
using File = System.IO.File;
using PritaNor.Blaise.Constants;
using System.Text.RegularExpressions;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Administer.Notify.ClientProxy;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.AssemblyConfiguration;
using PritaNor.Blaise.Administer.Deploy.ClientProxy;
using PritaNor.Blaise.Administer.Package;
using System.Reflection;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using System.Net;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Diagnostics;
using PritaNor.Blaise.Administer.Notify.IServiceContract;

namespace PritaNor.Blaise.Administer.Deploy.BusinessLogic
{
  public class ServerParkDefinitionLogic : IServerParkDefinitionLogic
  {
    const string loadbalancerRegex = "(http(s|)|net.tcp)://(?<machine>.*)[:](?<port>\\d*)";
    /// <summary>
    /// The pattern is not anchored and is greedy up to the last colon, so "srv1:8031" gives machine
    /// "srv1" and port "8031".
    /// </summary>
    const string masteraddressRegex = "(?<machine>.*)[:](?<port>\\d*)";
    public virtual string GetHostName()
    {
      return Dns.GetHostName();
    }

    public virtual IHostEntry GetHostEntry()
    {
      return new HostEntryWrapper(Dns.GetHostEntry(ServiceNames.LocalHost));
    }

    /// <summary>
    /// Facilitate testing: set to unit test database
    /// </summary>
    public static string DatabaseFile { get; set; }

    public virtual Assembly CallingAssembly
    {
      get
      {
        return Assembly.GetEntryAssembly();
      }
    }

    public virtual IConfigurationFileReader CreateConfigurationFileReader()
    {
      return new ConfigurationFileReader(CallingAssembly);
    }

    /// <summary>
    /// Returns the database file, either set explicitely, or constructed from configuration values.
    /// </summary>
    public virtual string GetDataBaseFile()
    {
      // The static DatabaseFile overrides the configured path for every instance in the process.
      if (!String.IsNullOrEmpty(DatabaseFile)) return DatabaseFile;
      IConfigurationFileReader configurationfilereader = CreateConfigurationFileReader();
      // The DeployFolder and ServerManagerDatabase app settings give the path
      // DeployFolder\Settings\ServerManagerDatabase.
      string directory = Path.Combine(configurationfilereader.GetAppSettingsValue("DeployFolder"), "Settings");
      string filename = configurationfilereader.GetAppSettingsValue("ServerManagerDatabase");
      return Path.Combine(directory, filename);
    }

    public virtual IDeployManagerFactory CreateManagerFactory(bool allowModify = true)
    {
      return new DeployManagerFactory(this.GetDataBaseFile(), allowModify);
    }

    /// <summary>
    /// Determines if server is the master of the installation
    /// </summary>
    /// <param name="definition"></param>
    protected virtual bool ThisIsMaster(IServerParkDefinition definition)
    {
      // the definition has the masteraddress so we can figure out wheter we 
      // are being executed on the masteraddress
      if (definition is IHasMasterAddress)
      {
        // Only the machine part is compared with the local machine. The port in the master address
        // is ignored here.
        Match match = Regex.Match((definition as IHasMasterAddress).MasterAddress, masteraddressRegex);
        if (match.Success)
        {
          // if a server in the definition is local then we are the master
          return Network.IsLocalmachine(match.Groups["machine"].Value);
        }
      }
      return false;
    }

    protected virtual string ValidateAllServersHaveRoleAssigned(IEnumerable<IServerDefinition> servers)
    {
      string errorString = String.Empty;
      if (servers.Any(x => x.Roles == null || x.Roles.Count() == 0))
      {
        var invalid = servers.Where(x => x.Roles == null || x.Roles.Count() == 0).ToList();
        if (invalid.Count == 1)
        {
          errorString =  String.Format("Definition contains server {0} with no role assigned", invalid[0].Name);
        }
        else
        {
          errorString =  String.Format("Definition contains servers {0} with no role assigned", String.Join(", ", invalid.Select(x => x.Name)));
        }
      }
      return errorString;
    }

    protected virtual string ValidateAllAssignedRolesExist(IEnumerable<IServerDefinition> servers)
    {
      string errorString = String.Empty;
      StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
      // Role names are checked against ServerParkRoles.AllowedRoles ignoring case. Servers with
      // null roles are skipped, because the previous check already reports them.
      if (!servers.All(x => x.Roles == null || x.Roles.All(y => ServerParkRoles.AllowedRoles.Contains(y, comparer))))
      {
        foreach (IServerDefinition server in servers.Where(x => x.Roles != null))
        {
          foreach (string role in server.Roles)
          {
            if (!ServerParkRoles.AllowedRoles.Contains(role, comparer))
            {
              // Each unknown role adds its own line, so one server can appear several times in the
              // message.
              errorString += String.Format("Found unknown role {1} for {0}\n", server.Name, role);
            }
          }
        }
      }
      return errorString;
    }

    protected virtual string ValidateOnlyOneServerCanBeAdmin(IEnumerable<IServerDefinition> servers)
    {
      string errorString = String.Empty;
      // Every ADMIN entry that is not the local machine is queried remotely for its defined roles.
      // An unreachable server throws out of IsValid rather than producing a message.
      var otherAdmins = servers.Where(x => x.Roles.Contains("ADMIN") && !Network.IsLocalmachine(x.Name)).Where(x => new DeployServiceClientProxy(x.Name, x.Port, TokenProvider.GetServiceToken()).GetDefinedRoles().Any(r => r.Name.Equals("ADMIN", StringComparison.InvariantCultureIgnoreCase))).ToList();
      if (otherAdmins.Count > 0)
      {
        errorString += String.Format("Only one ADMIN server is allowed. Found {0}\n", String.Join(", ", otherAdmins.Select(x => x.Name)));
      }
      return errorString;
    }

    protected virtual string ValidateOnlyOneServerHasRoleAssigned(IEnumerable<IServerDefinition> servers, string role)
    {
      string errorString = String.Empty;
      // Roles.Contains is case-sensitive here. Roles is not null at this point because IsValid
      // returns early for servers without roles.
      IEnumerable<IServerDefinition> roledefs = servers.Where(x => x.Roles.Contains(role));
      if (roledefs.Count() > 1)
      {
        errorString += String.Format("Only one {1} server is allowed. Found {0}\n", String.Join(", ", roledefs.Select(x => x.Name)), role);
      }
      return errorString;
    }

    protected virtual string ValidateLocalDevelopmentOnlyContainsLocalMachine(IServerParkDefinition definition, IEnumerable<IServerDefinition> servers)
    {
      string errorString = string.Empty;
      if (definition.Name.Equals("LocalDevelopment", StringComparison.InvariantCultureIgnoreCase))
      {
        if (servers.Any(x => !Network.IsLocalmachine(x.Name)))
        {
          // Only the first non-local machine is named in the message, even if there are several.
          string otherMachine = servers.First(x => !Network.IsLocalmachine(x.Name)).Name;

          errorString += String.Format("Only local machine allowed in {0}. Please use {1} for {2}.", "LocalDevelopment", ServiceNames.LocalHost, otherMachine);
        }
      }
      return errorString;
    }

    protected virtual string ValidateIsDataServicePubliclyHosted(IServerParkDefinition definition)
    {
      string errorString = string.Empty;
      // define the machine  containing the DataServiceDataAccess service. Normally this
      // machine is called the loadbalancer and the setting needs to have 
      // IsDataServicePubliclyHosted=true
      // Hosted = DataEntry, Hosted2= Audit trail, which also has a Data service
      if (definition is IHasRunMode)
      {
        RunMode hosting = (definition as IHasRunMode).RunMode;
        if (hosting == RunMode.ThinClient || hosting == RunMode.ThickClientWithFallback)
        {
          if (definition is IHasLoadBalancer)
          {
            string loadbalancer = (definition as IHasLoadBalancer).LoadBalancer;
            if (string.IsNullOrEmpty(loadbalancer))
            {
              // determine the loadbalancer from the servers in this park
              IServerDefinition loadbalancerDefinition = DetermineLoadbalancer(definition);
              // DetermineLoadbalancer may return null, in which case loadbalancer stays empty and
              // the check below is skipped.
              if (loadbalancerDefinition is IServerDefinition) loadbalancer = loadbalancerDefinition.Name;
            }
            else
            {
              // we are trying to determine the machine from the url
              Match match = Regex.Match(loadbalancer, loadbalancerRegex);
              if (match.Success) loadbalancer = match.Groups["machine"].Value;
            }

            if (!string.IsNullOrEmpty(loadbalancer) && Network.IsLocalmachine(loadbalancer))
            {
              bool hosted = false;
              // If the setting is missing or is not a valid bool, no error is produced. Only an
              // explicit false is reported.
              if (bool.TryParse(ConfigurationManager.AppSettings["IsDataServicePubliclyHosted"], out hosted))
              {
                if (!hosted) errorString +=  String.Format("Please set IsDataServicePubliclyHosted to True in the configuration on {0}.", loadbalancer);
              }
            }
          }
        }
      }
      return errorString;
    }

    protected virtual string ValidateEveryServerHasMasterEndpoint(IEnumerable<IServerDefinition> servers)
    {
      string errorString = string.Empty;
      IEnumerable<IServerDefinition> admin = servers.Where(x => x.Roles.Contains("ADMIN"));
      CompareServerDefinitionName nameComparer = new CompareServerDefinitionName();
      // A machine counts as having a master endpoint if any entry with its name, ignoring case,
      // has ADMIN. Machines listed several times are reported once.
      IEnumerable<IServerDefinition> noAdmin = servers.Where(x => !admin.Any(y => nameComparer.Equals(x, y))).Distinct(nameComparer);
      if (noAdmin.Count() > 0)
      {
        // is each no Admin machine linked to an ADMIN machine each with its own port.
        foreach (IServerDefinition server in noAdmin)
        {
          errorString += string.Format("Missing master endpoint for {0}.", server.Name);
        }
      }
      return errorString;
    }

    protected virtual string ValidateMasterMachineIsAdded(IServerParkDefinition definition, IEnumerable<IServerDefinition> servers)
    {
      string errorString = string.Empty;
      // is the master in the change set with roles
      if (definition is IHasMasterAddress)
      {
        Match match = Regex.Match((definition as IHasMasterAddress).MasterAddress, masteraddressRegex);
        if (match.Success)
        {
          string mastermachine = match.Groups["machine"].Value;
          mastermachine = Network.ResolveDnsName(mastermachine);
          // The port group matches \d*, so the master address must carry digits after its last
          // colon. If it does not, int.Parse throws FormatException.
          int masterport = int.Parse(match.Groups["port"].Value);
          // Both names are resolved through DNS and compared ignoring case. The master counts as
          // added only when an ADMIN entry also has exactly the master's port.
          if (!servers.Any(x => x.Roles.Contains("ADMIN") && x.Port == masterport && StringComparer.InvariantCultureIgnoreCase.Equals(Network.ResolveDnsName(x.Name), mastermachine)))
          {
            errorString = string.Format("Missing Master admin machine {0}. Please add it.", mastermachine);
          }
        }
      }
      return errorString;
    }

    /// <summary>
    /// Validates a server park definition.
    /// </summary>
    /// <param name="definition"></param>
    public virtual string IsValid(IServerParkDefinition definition)
    {
      string errorString = string.Empty;
      // The structural checks return the first error at once. The checks in the master block below
      // are concatenated so that all their messages are reported together.
      if (definition == null) return "Supply the definition";
      if (String.IsNullOrEmpty(definition.Name)) return "Supply the definition name";
      IEnumerable<IServerDefinition> servers = definition.GetServers();
      if (servers == null) return "Initialize the list of servers";
      if (servers.Count() < 1) return "Definition must contain at least 1 server with a role assigned";
      // validate all servers have roles assigned
      errorString =  ValidateAllServersHaveRoleAssigned(servers);
      if (!String.IsNullOrEmpty(errorString)) return errorString;

      errorString = ValidateAllAssignedRolesExist(servers);
      if (!String.IsNullOrEmpty(errorString)) return errorString;

      // The cross-server uniqueness checks and endpoint checks run only on the machine named in
      // the master address.
      if (ThisIsMaster(definition))
      {
        errorString += ValidateOnlyOneServerCanBeAdmin(servers);
        // it is time to check if the role assignments are uniq and if the master has checked all machines 
        errorString += ValidateOnlyOneServerHasRoleAssigned(servers, "SESSION");
        errorString += ValidateOnlyOneServerHasRoleAssigned(servers, "DATA");
        errorString += ValidateOnlyOneServerHasRoleAssigned(servers, "AUDITTRAIL");
        errorString += ValidateOnlyOneServerHasRoleAssigned(servers, "CATI");

        errorString += ValidateLocalDevelopmentOnlyContainsLocalMachine(definition, servers);

        errorString += ValidateIsDataServicePubliclyHosted(definition);

        errorString += ValidateEveryServerHasMasterEndpoint(servers);

        errorString += ValidateMasterMachineIsAdded(definition, servers);
      }

      return errorString;
    }

    public virtual string IsValidForMaster(IServerParkDefinition definition)
    {
      IEnumerable<IServerDefinition> servers = definition.GetServers();

      return ValidateMasterMachineIsAdded(definition, servers);
    }


    /// <summary>
    /// Creates a new server park definition.
    /// </summary>
    /// <param name="definitionToCreate"></param>
    public virtual void CreateServerParkDefinition(IServerParkDefinition definitionToCreate)
    {
      // The fallback object exists only so that a name can be traced before the null check below
      // throws.
      IServerParkDefinition definition = definitionToCreate ?? new ServerParkDefinition() ;
      string name = definition.Name;
      BlaiseServerParkTrace.TraceInformation("CreateServerParkDefinition of {0}", name);
      if (definitionToCreate == null) throw new FaultException("Specify definition");

      // An empty Location is filled with the LocalDevelopment survey path from the deploy logic.
      if (String.IsNullOrEmpty(definitionToCreate.Location))
      {
        string platformspecifictemplate = this.CreateDeployLogic().GetSurveyPath("LocalDevelopment");
        definitionToCreate.Location = platformspecifictemplate;
        BlaiseServerParkTrace.TraceInformation("CreateServerParkDefinition of {0}: set location to {1}", name, definitionToCreate.Location);
      }
      if (String.IsNullOrEmpty(definitionToCreate.WebsiteName))
      {
        definitionToCreate.WebsiteName = string.Empty;
      }
      if (definitionToCreate is IHasLoadBalancer)
      {
        // if the loadbalancer is not provided we try to figure it out
        IHasLoadBalancer obj = definitionToCreate as IHasLoadBalancer;
        if (String.IsNullOrEmpty(obj.LoadBalancer))
        {
          IServerDefinition loadbalancer = DetermineLoadbalancer(definitionToCreate);
          if (loadbalancer is IServerDefinition)
          {
            obj.LoadBalancer = GetLoadbalancerUrl(loadbalancer);
            BlaiseServerParkTrace.TraceInformation("CreateServerParkDefinition of {0}: set loadbalancer to {1}", name, obj.LoadBalancer);
          }
        }
      }
      IDeployManagerFactory factory = CreateManagerFactory();
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      string validationerror = null ;
      if (String.IsNullOrEmpty(validationerror))
      {
        // By first deleting and then inserting, a create works on a create or a subsequent update of the definition
        impl.DeleteServerParkDefinition(definitionToCreate);
        impl.InsertServerParkDefinition(definitionToCreate);
        BlaiseServerParkTrace.TraceInformation("CreateServerParkDefinition of {0}: inserted", name);

        // insert succesful
        Trace.TraceInformation("Created serverpark definition {0}", definitionToCreate.Name);
        this.AddToRootFolder(definitionToCreate);
        return;
      }
      else
      {
        BlaiseServerParkTrace.TraceInformation("CreateServerParkDefinition of {0}: Is not Valid: {1}", name, validationerror);
        throw new FaultException(validationerror);
      }
    }

    private void AddToRootFolder(IServerParkDefinition definitionToCreate)
    {
    }

    public IServerParkDefinition ReadServerParkDefinition(string nameOfDefinition)
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      var serverpark = new ServerParkDefinition201603();
      if (impl.GetServerParkDefinition(nameOfDefinition, serverpark))
      {
        return serverpark;
      }
      return null;
    }
    public ServerParkDefinition2 ReadServerParkDefinition2(string nameOfDefinition)
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      return impl.GetServerParkDefinition2(nameOfDefinition);
    }
    public ServerParkDefinition[] ReadAllServerParkDefinitions()
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      ServerParkDefinition[] output = impl.GetAllServerParkDefinitions();
      if (output is ServerParkDefinition[]) return output.ToArray();
      return null;
    }


    public ServerParkDefinition2[] ReadAllServerParkDefinitions2()
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      ServerParkDefinition2[] output = impl.GetAllServerParkDefinitions2();
      if (output is ServerParkDefinition2[]) return output.ToArray();
      return null;
    }


    public ServerParkDefinition3[] ReadAllServerParkDefinitions3()
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      return impl.GetAllServerParkDefinitions3();
    }

    public virtual T[] ReadAllServerParkDefinitions<T>() where T : IServerParkDefinition
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      return impl.GetAllServerParkDefinitions<T>();
    }



    /// <summary>
    /// Sets the ports for IIS-based webservers to the binding configurationin IIS.
    /// </summary>
    /// <param name="park"></param>
    protected virtual void ProcessWebServer(IServerParkDefinition park)
    {
      IEnumerable<IServerDefinition> servers = park.GetServers();
      // Get all web servers in list, try to find a link to an admin and process
      foreach (IServerDefinition webserver in servers.Where(x => x.Roles.Contains("WEB")))
      {
        IServerDefinition link = servers.Where(x => x.Roles.Contains("ADMIN") && x.Name.Equals(webserver.Name)).FirstOrDefault();
        if (link is IServerDefinition)
        {
          SetWebBindingAndPort(park, webserver, link.Name, link.Port, "http");
        }
      }
    }

    private void SetWebBindingAndPort(IServerParkDefinition park, IServerDefinition server, string name, int port, string binding)
    {
      // get the binding info from the deploy service as they are correctly I.I.S.-ed 
      if (server is IHasLogicalRoot && server is IHasBinding)
      {
        if (Network.IsLocalmachine(name) || ThisIsMaster(park))
        {
          try
          {
            IHasLogicalRoot server_as_loroot = (server as IHasLogicalRoot);
            IHasBinding server_as_binding = (server as IHasBinding);
            Root r = new DeployServiceClientProxy(name, port, TokenProvider.GetServiceToken()).GetLogicalRoots().Where(x => x.Name.Equals(server_as_loroot.LogicalRoot)).FirstOrDefault();
            if (r is Root)
            {
              int portnr = 0;
              if (int.TryParse(r.Port, out portnr)) server.Port = portnr;
              if (!String.IsNullOrEmpty(r.Binding)) server_as_binding.Binding = r.Binding;
            }
          }
          catch (Exception e)
          {
            Trace.TraceError("SetWebBindingAndPort failed with {0}", e.Message);
          }
        }
      }
    }


    public IServerParkDefinition ReadServerParkDefinition(IServerParkDefinition filter)
    {
      bool success = false;
      // The filter's runtime type must have a public parameterless constructor, because
      // Activator.CreateInstance creates the result object from it.
      IServerParkDefinition output = (IServerParkDefinition)Activator.CreateInstance(filter.GetType());
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      // A non-empty name looks the park up by name. Otherwise the filter object itself is passed
      // to the manager.
      if (!String.IsNullOrEmpty(filter.Name))
      {
        success = impl.GetServerParkDefinition(filter.Name, output);
      }
      else
      {
        success = impl.GetServerParkDefinition(filter, output);
      }
      if (!success) return null;
      return output;
    }

    /// <summary>
    /// Updates a server park definition
    /// </summary>
    /// <param name="definitionToUpdate"></param>
    public virtual void UpdateServerParkDefinition(IServerParkDefinition definitionToUpdate)
    {
      IServerParkDefinition definition = definitionToUpdate ?? new ServerParkDefinition();
      string name = definition.Name;
      BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}", name);

      IDeployManagerFactory factory = CreateManagerFactory();
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      // Validation runs before the existing definition is read. An invalid definition throws
      // FaultException and nothing is stored.
      string validationerror = IsValid(definitionToUpdate); 
      if (String.IsNullOrEmpty(validationerror))
      {
        ServerParkDefinition existing = impl.GetServerParkDefinition(definitionToUpdate.Name);
        BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: read existing serverpark: {1}", name, existing != null ? "found" : "not found");


        if (definitionToUpdate is IHasLoadBalancer)
        {
          // if the loadbalancer is not provided we try to figure it out
          IHasLoadBalancer obj = definitionToUpdate as IHasLoadBalancer;
          if (String.IsNullOrEmpty(obj.LoadBalancer))
          {
            // first check if we have a configured one
            if (existing is ServerParkDefinition && IsValidLoadbalancer(existing.LoadBalancer, definitionToUpdate))
            {
              obj.LoadBalancer = existing.LoadBalancer;
              BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: updated loadbalancer to", name, obj.LoadBalancer);
            }
            if (String.IsNullOrEmpty(obj.LoadBalancer))
            {
              IServerDefinition loadbalancer = DetermineLoadbalancer(definitionToUpdate);
              if (loadbalancer is IServerDefinition)
              {
                obj.LoadBalancer = GetLoadbalancerUrl(loadbalancer);
                BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: updated loadbalancer to", name, obj.LoadBalancer);
              }
            }
          }
        }
        switch (this.DetermineChange(existing, definitionToUpdate))
        {
          case ChangeType.Added:
            BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: create serverpark", name);
            this.CreateServerParkDefinition(definitionToUpdate);
            BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: InstallMissingSurveysFromMaster in a task", name);
            // Surveys missing on this machine are fetched in the background after the park is
            // created. The update returns without waiting for that.
            System.Threading.Tasks.Task.Factory.StartNew(() => this.InstallMissingSurveysFromMaster(definitionToUpdate.Name));
            break;
          case ChangeType.Removed:
            BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: delete serverpark", name);
            this.DeleteServerParkDefinition(definitionToUpdate);
            break;

          default:
            BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: update serverpark", name);
            impl.UpdateServerParkDefinition(definitionToUpdate);
            BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: check and reset servertype", name);
            // The server type is checked after the update is stored, so the check sees the new
            // park list.
            this.CheckAndResetServerType(impl);
            BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: check and reconfig surveys", name);
            this.CheckAndReconfigSurveys(definitionToUpdate, existing);
            break;
        }
      }
      else
      {
        BlaiseServerParkTrace.TraceInformation("UpdateServerParkDefinition of {0}: Is not Valid: {1}", name, validationerror);
        throw new FaultException(validationerror);
      }
    }

    private void CheckAndReconfigSurveys(IServerParkDefinition updated, IServerParkDefinition old)
    {
      // Only roles added to this machine trigger a reinstall. Removed roles, and roles that stay
      // the same, do not.
      IEnumerable<string> myOldRoles = old.GetServers().Where(x => Network.IsLocalmachine(x.Name)).SelectMany(x => x.Roles);
      List<string> myNewRoles = updated.GetServers().Where(x => Network.IsLocalmachine(x.Name)).SelectMany(x => x.Roles).Where(x => !myOldRoles.Contains(x)).ToList();
      if (myNewRoles.Any())
      {
        // we have new roles on this machine, so the surveys are reinstalled
        IServerDefinition localServer = updated.GetServers().Where(x => Network.IsLocalmachine(x.Name)).First();
        string serverpark = updated.Name;
        Trace.TraceWarning("Machine {0} in park {1} got extra role(s) {2}. Reinstalling surveys to have all files present.", localServer.Name, serverpark, String.Join(", ", myNewRoles));
        // The reinstall runs on a background task. Exceptions there are not observed by this
        // method.
        System.Threading.Tasks.Task.Factory.StartNew(() => ReinstallSurveys(localServer, serverpark));
      }
      else if (updated is IHasLoadBalancer && old is IHasLoadBalancer)
      {
        IHasLoadBalancer updatedHlb = updated as IHasLoadBalancer;
        IHasLoadBalancer oldHlb = old as IHasLoadBalancer;
        // the loadbalancer has been changed, which means that,
        // I have to reconfigure all surveys
        if (!StringComparer.InvariantCultureIgnoreCase.Equals(oldHlb.LoadBalancer, updatedHlb.LoadBalancer))
        {
          // When the loadbalancer URL changed (compared ignoring case), each instrument of this
          // park has the loadbalancer in its web.config rewritten in place. An instrument whose
          // file is missing is only logged.
          CreateConfigurationLogic().GetAllInstruments().Where(ic => StringComparer.OrdinalIgnoreCase.Equals(ic.ServerParkName, updated.Name)).ToList().ForEach(x =>
          {
            string webconfig = System.IO.Path.Combine(updated.Location, x.SurveyRoot, "web.config");
            if (File.Exists(webconfig))
            {
              Trace.TraceInformation("Updating loadbalancer address {1} to {2} for survey {0}", x.InstrumentName, oldHlb.LoadBalancer, updatedHlb.LoadBalancer);
              string configfile = PritaNor.Blaise.Administer.Package.IO.ChangeWebConfigFile(File.ReadAllText(webconfig), updatedHlb.LoadBalancer);
              File.WriteAllText(webconfig, configfile);
            }
            else
            {
              Trace.TraceWarning("Survey {0} needs to update loadbalancer but file {1} not found", x.InstrumentName, webconfig);
            }
          });
        }
      }
    }

    private IServerDefinition DetermineLoadbalancer(IServerParkDefinition park)
    {
      IEnumerable<IServerDefinition> servers = park.GetServers();
      if (servers == null) return null;
      // we need to find the DataEntry back-end service, this is the loadbalancer
      // we first try to find the WEB, to find the matching DataEntry
      // else the first DataEntry
      IServerDefinition web = servers.Where(x => x.Roles.Contains("WEB")).FirstOrDefault();
      IServerDefinition output = null;
      if (web is IServerDefinition)
      {
        output = servers.Where(x => (x.Name.Equals(web.Name) && x.Roles.Contains("DATAENTRY"))).FirstOrDefault();
      }
      // now find the first DATAENTRY
      if (output == null) output = servers.Where(x => x.Roles.Contains("DATAENTRY")).FirstOrDefault();
      return output;
    }

    private string GetLoadbalancerUrl(IServerDefinition loadbalancer)
    {
      // A missing, empty or whitespace-only binding defaults to "http".
      string binding = loadbalancer is IHasBinding ? (loadbalancer as IHasBinding).Binding : "http";
      if (String.IsNullOrEmpty(binding) || String.IsNullOrWhiteSpace(binding)) binding = "http";
      return String.Format("{2}://{0}:{1}", String.IsNullOrEmpty(loadbalancer.ExternalName) ? loadbalancer.Name : loadbalancer.ExternalName, loadbalancer.Port, binding);
    }

    private bool IsValidLoadbalancer(string loadbalancer, IServerParkDefinition park)
    {
      if (!String.IsNullOrEmpty(loadbalancer))
      {
        Match match = Regex.Match(loadbalancer, loadbalancerRegex);
        if (match.Success) return park.GetServers().Any(x => match.Groups["port"].Value.Equals(x.Port.ToString()) && x.Roles.Contains("DATAENTRY") && (match.Groups["machine"].Value.Equals(x.Name) || match.Groups["machine"].Value.Equals(x.ExternalName)));
      }
      return false;
    }

    public enum ChangeType
    {
      Added, Removed, Updated, Nochange
    }

    /// <summary>
    /// Determines how the change of the server park affects this machine
    /// </summary>
    /// <param name="existing"></param>
    /// <param name="update"></param>
    public virtual ChangeType DetermineChange(IServerParkDefinition existing, IServerParkDefinition update)
    {
      // Each null check returns straight away. A missing old definition or old server list means
      // Added, and a missing update or new server list means Removed.
      if (existing == null) return ChangeType.Added;
      IEnumerable<IServerDefinition> oldServers = existing.GetServers();
      if (oldServers == null) return ChangeType.Added;
      if (update == null) return ChangeType.Removed;
      IEnumerable<IServerDefinition> newServers = update.GetServers();
      if (newServers == null) return ChangeType.Removed;

      IHostEntry e = GetHostEntry();
      string localname = ServiceNames.LocalHost;
      ChangeType output = ChangeType.Nochange;
      // Added means none of the old entries was this machine, matched either by an IPv4/IPv6
      // address of the local host entry or by the name ServiceNames.LocalHost.
      if (!oldServers.Any(server => e.AddressList.Any(x => x.ToString().Equals(server.IPAddressV4) || x.ToString().Equals(server.IPAddressV6)) || StringComparer.OrdinalIgnoreCase.Equals(server.Name, localname))) output = ChangeType.Added;
      // This check runs after the Added check, so a park where this machine appears in neither the
      // old nor the new list is reported as Removed.
      if (!newServers.Any(server => e.AddressList.Any(x => x.ToString().Equals(server.IPAddressV4) || x.ToString().Equals(server.IPAddressV6)) || StringComparer.OrdinalIgnoreCase.Equals(server.Name, localname))) output = ChangeType.Removed;

      if (output == ChangeType.Nochange)
      {
        // From here on, local entries are matched by IP address only. An entry that matched only
        // by its localhost name above is not in before or after.
        IEnumerable<IServerDefinition> before = oldServers.Where(server => e.AddressList.Any(x => x.ToString().Equals(server.IPAddressV4) || x.ToString().Equals(server.IPAddressV6)));
        IEnumerable<IServerDefinition> after = newServers.Where(server => e.AddressList.Any(x => x.ToString().Equals(server.IPAddressV4) || x.ToString().Equals(server.IPAddressV6)));
        // look if the roles are changed
        if (!before.Any(x => after.Any(y => y.Roles.SequenceEqual(x.Roles)))) output = ChangeType.Updated;
        if (!after.Any(x => before.Any(y => y.Roles.SequenceEqual(x.Roles)))) output = ChangeType.Updated;
      }
      return output;
    }

    public interface IHostEntry
    {
      IPAddress[] AddressList { get; }
    }

    public class HostEntryWrapper : IHostEntry
    {
      readonly IPHostEntry Entry;
      public HostEntryWrapper(IPHostEntry entry)
      {
        this.Entry = entry;
      }

      public IPAddress[] AddressList
      {
        get { return Entry.AddressList; }
      }
    }

    private class CompareServerDefinitionName : IEqualityComparer<IServerDefinition>
    {
      public bool Equals(IServerDefinition x, IServerDefinition y)
      {
        // Equals and GetHashCode both ignore case, so Distinct treats "SRV1" and "srv1" as one
        // machine.
        if (x == null && y == null) return true;
        if (x == null || y == null) return false;
        return x.Name.Equals(y.Name, StringComparison.InvariantCultureIgnoreCase);
      }

      public int GetHashCode(IServerDefinition obj)
      {
        if (obj == null) return 0;
        return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Name);
      }
    }

    public virtual IDeployLogic CreateDeployLogic()
    {
      return new DeployLogic();
    }


    public virtual IDeployService CreateDeployProxy(string serverpark)
    {
      string master = this.ReadMasterAddress(serverpark);
      // The master address must split into exactly two parts on ':' with a numeric port. Otherwise
      // no proxy is created and null is returned.
      string[] split = master.Split(':');
      if (split.Length == 2)
      {
        //Act on the serverpark master address, not the local configured one
        string serverhost = split[0];
        int serverport = 0;
        if (int.TryParse(split[1], out serverport))
        {
          return new DeployServiceClientProxy(serverhost, serverport, TokenProvider.GetServiceToken());
        }
      }
      return null;
    }

    public virtual IInstrumentConfigurationLogic CreateConfigurationLogic()
    {
      return new ConfigurationLogic();
    }


    public virtual void InstallMissingSurveysFromMaster(string parkname)
    {
      IDeployLogic logic = this.CreateDeployLogic();
      List<PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta> installedInstruments = logic.GetListOfInstruments();
      if (installedInstruments == null) installedInstruments = new List<PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta>();
      IDeployService proxy = this.CreateDeployProxy(parkname);
      if (proxy is IDeployService)
      {
        DataContract.Deploy.InstrumentMeta[] AllInstrumentsInServerPark = proxy.GetListOfInstruments();
        if (AllInstrumentsInServerPark != null)
        {
          // get all instruments that are in the serverpark, but not installed on this machine
          List<PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta> notInstalledInstruments = AllInstrumentsInServerPark.Where(x => StringComparer.InvariantCultureIgnoreCase.Equals(x.ServerPark, parkname) && !installedInstruments.Any(i => i.InstrumentId.Equals(x.InstrumentId))).ToList();

          if (notInstalledInstruments.Count > 0)
          {
            DataContract.Deploy.ServerDefinition2 target = new DataContract.Deploy.ServerDefinition2();
            target.Name = ServiceNames.LocalHost;
            // The target is this machine on its management port, so the master deploys back to the
            // local deploy service.
            target.Port = this.GetManagementCommunicationPort();
            notInstalledInstruments.ForEach(x =>
              {
                // parkname,deploysource is always valid for that specific server
                // populationname can be an empty string
                // modename can be empty string
                proxy.DeployInstrumentToTargetOnly2(x, target);
              });
          }// else everything is already installed. do nothing.
        }
      }
    }

    public virtual void ReinstallSurveys(IServerDefinition server, string parkname)
    {
      var logic = this.CreateDeployLogic();
      List<PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta> installedInstruments = logic.GetListOfInstruments();
      IDeployService proxy = this.CreateDeployProxy(parkname);
      // Nothing is reinstalled if no master proxy can be built or the local instrument list is
      // null.
      if (proxy is IDeployService && installedInstruments is List<PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta>)
      {
        DataContract.Deploy.ServerDefinition2 target = new DataContract.Deploy.ServerDefinition2();
        target.Name = ServiceNames.LocalHost;
        target.Port = this.GetManagementCommunicationPort();

        installedInstruments.ForEach(x =>
        {
          // parkname,deploysource is always valid for that specific server
          // populationname can be an empty string
          // modename can be empty string
          proxy.DeployInstrumentToTargetOnly2(x, target);
        });
      }
    }

    /// <summary>
    /// Deletes a server park definition
    /// </summary>
    /// <param name="definitionToDelete"></param>
    public virtual void DeleteServerParkDefinition(IServerParkDefinition definitionToDelete)
    {
      IServerParkDefinition definition = definitionToDelete ?? new ServerParkDefinition();
      string name = definition.Name;

      IDeployManagerFactory factory = CreateManagerFactory(true);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;

      ServerParkDefinition existing = impl.GetServerParkDefinition(definitionToDelete.Name);
      BlaiseServerParkTrace.TraceInformation("DeleteServerParkDefinition of {0}: read existing serverpark: {1}", name, existing != null ? "found" : "not found");


      BlaiseServerParkTrace.TraceInformation("DeleteServerParkDefinition of {0}: delete", name);
      impl.DeleteServerParkDefinition(definitionToDelete);


      BlaiseServerParkTrace.TraceInformation("DeleteServerParkDefinition of {0}: check and reset servertype", name);
      this.CheckAndResetServerType(impl);

    }
    /// <summary>
    /// Facilitates the process when you are the master and you try to delete yourself.
    /// </summary>
    /// <param name="logic"></param>
    public virtual void CheckAndResetServerType(IServerParkDefinitionManager logic)
    {
      // Cannot use GetLocalServerPark because that determines the master server-ParkHelper!
      // Here we need to collect all server-ParkHelper.

      if (logic.GetServerType() != ServerType.Master)
      {
        // if there is really no serverpark assigned, could be empty or only the default localdevelopment
        if (logic.GetAllServerParkDefinitions().Where(x => !StringComparer.OrdinalIgnoreCase.Equals(x.Name, "LocalDevelopment")).Count() == 0)
        {
          // reset the server type 
          // we have to keep the master address
          // need to figure out your own address
          // and when you are master, your masteraddress should be yourself
          string machine = ServiceNames.LocalHost;
          int port = this.GetManagementCommunicationPort();
          string master = String.Format("{0}:{1}", machine, port);
          // but it is really set in the db in a separate ServerDefinition
          logic.SetServerType(ServerType.Slave, master);
        }
      }

    }

    public ServerType ReadServerType()
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      return impl.GetServerType();
    }


    public void UpdateServerType(ServerType value, string master)
    {
      Trace.TraceInformation("UpdateServerType({0}, {1})", value, master);
      if (String.IsNullOrEmpty(master))
      {
        throw new ArgumentNullException("master");
      }
      // we build up the uri, to check if it is valid
      Uri uri = new Uri("http://" + master);
      IDeployManagerFactory factory = CreateManagerFactory();
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      BlaiseServerParkTrace.TraceInformation("UpdateServerType of {0} to {1}", master, value);
      impl.SetServerType(value, master);
      Trace.TraceInformation("Type updated to {0}", value.ToString());
    }

    public PritaNor.Blaise.Administer.DataContract.Deploy.IRoleInfo[] ReadDefinedRoles()
    {
      List<PritaNor.Blaise.Administer.DataContract.Deploy.IRoleInfo> returnvalue = new List<PritaNor.Blaise.Administer.DataContract.Deploy.IRoleInfo>();
      try
      {
        int externalcomportport = this.GetExternalCommunicationPort();
        string externalbinding = this.GetExternalBinding();
        int managementcomportport = this.GetManagementCommunicationPort();
        string managementbinding = this.GetManagementBinding();
        int webport = this.GetWebPort();

        foreach (string definedrole in this.CreateManagerFactory(false).ServerParkDefinitionManager.GetDefinedRoles())
          {

          int port = 0;
          string binding = "http";

          switch (definedrole)
          {
            case "ADMIN":
              port = managementcomportport;
              binding = managementbinding;
              break;
            case "CATI":
            case "CLASSIFICATION":
            case "DATA":
            case "SESSION":
            case "DATAENTRY":
            case "RESOURCE":
            case "AUDITTRAIL":
              port = externalcomportport;
              binding = externalbinding;
              break;
            case "WEB":
              // The value is expected as "type:port[:binding]". "IIS:8080:https" gives port 8080
              // and binding "https". The LocalDevelopment overload shown here returns null, so the
              // default of 80 applies unless a subclass overrides it.
              string webvalue = this.ReadCommercialWebServer("LocalDevelopment");
              if (!String.IsNullOrEmpty(webvalue))
              {
                string[] webvalues = webvalue.Split(':');
                int tempport = 0;
                if (webvalues.Length >= 2 && int.TryParse(webvalues[1], out tempport))
                {
                  webport = tempport;
                  if (webvalues.Length >= 3) binding = webvalues[2];
                }
              }
              port = webport;
              break;
          }
          RoleInfo2 item = new RoleInfo2()
          {
            Name = definedrole,
            Port = port,
            Binding = binding
          };
          returnvalue.Add(item);
          }
      }
      catch (System.Exception e)
      {
        Trace.TraceError("ReadDefinedRoles failed with {0}{1}{2}", e.Message, Environment.NewLine, e.ToString());
      }
      return returnvalue.ToArray();

    }

    public virtual int GetWebPort()
    {
      // by default we use port 80, but you can overwrite this function for any other value
      return 80;
    }

    public virtual int GetManagementCommunicationPort()
    {
      // the communication port is used to communicate our local 
      // status info and only knows about master
      //
      // forcing a refresh of the appsettings
      ConfigurationManager.RefreshSection("appSettings");
      return int.Parse(ConfigurationManager.AppSettings["ManagementCommunicationPort"]);
    }

    public virtual int GetExternalCommunicationPort()
    {
      // the communication port is used to communicate our local 
      // status info and only knows about master
      //
      // forcing a refresh of the appsettings
      ConfigurationManager.RefreshSection("appSettings");
      return int.Parse(ConfigurationManager.AppSettings["ExternalCommunicationPort"]);
    }

    public virtual string GetManagementBinding()
    {
      // the communication port is used to communicate our local 
      // status info and only knows about master
      //
      // forcing a refresh of the appsettings
      ConfigurationManager.RefreshSection("appSettings");
      string binding = ConfigurationManager.AppSettings["ManagementBinding"];
      if (String.IsNullOrEmpty(binding)) binding = "http";
      return binding;
    }

    public virtual string GetExternalBinding()
    {
      // the communication binding is used to communicate our local 
      // status info and only knows about master
      //
      // forcing a refresh of the appsettings
      ConfigurationManager.RefreshSection("appSettings");
      string binding = ConfigurationManager.AppSettings["ExternalBinding"];
      if (String.IsNullOrEmpty(binding)) binding = "http";
      return binding;
    }

    public void UpdateDefinedRoles(string[] roles)
    {
      if (!roles.All(y => ServerParkRoles.AllowedRoles.Contains(y, StringComparer.OrdinalIgnoreCase)))
      {
        List<string> unkrole = new List<string>();
        foreach (string role in roles)
        {
          if (!ServerParkRoles.AllowedRoles.Contains(role)) unkrole.Add(role);
        }
        string message = string.Format("Found unknown roles {0}.\nAllowed roles are {1}", string.Join(", ", unkrole), string.Join(", ", ServerParkRoles.AllowedRoles));
        BlaiseServerParkTrace.TraceInformation("UpdateDefinedRoles of {0} to {1}: {2}", Environment.NewLine, string.Join(", ", roles), message);
        throw new ApplicationException(message);
      }
      IDeployManagerFactory factory = this.CreateManagerFactory(true);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      BlaiseServerParkTrace.TraceInformation("UpdateDefinedRoles of {0} to {1}", Environment.NewLine, string.Join(", ", roles));
      impl.SetDefinedRoles(roles);
      Trace.TraceInformation("Updated roles to {0}", string.Join(", ", roles));
      // This check is case-sensitive. Only an exact "ADMIN" makes this machine the master, on its
      // configured management port.
      if (roles.Contains("ADMIN"))
      {
        // we are master
        int port = int.Parse(ConfigurationManager.AppSettings["ManagementCommunicationPort"]);
        string master = string.Format("{0}:{1}", ServiceNames.LocalHost, port);
        impl.SetServerType(ServerType.Master, master);
      }
    }

    public void UpdateCommercialWebServer(string type, string port)
    {
      string value = string.Format("{0}:{1}", type, port);
      IDeployManagerFactory factory = CreateManagerFactory();
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      string old = impl.GetCommercialWebserver();
      BlaiseServerParkTrace.TraceInformation("UpdateCommercialWebServer of {0}: read existing value {1}", Environment.NewLine, old ?? "");
      BlaiseServerParkTrace.TraceInformation("UpdateCommercialWebServer of {0} to {1}", Environment.NewLine, value);
      impl.SetCommercialWebserver(value);

      Action a = () =>
      {
        try
        {
          // The port can be empty
          string commerscialwebserverport = port;
          string hostname = this.GetHostName();
          // To be able to write back to our own notifyservice we need own port
          int managementcommunicationport = this.GetManagementCommunicationPort();
          string serviceurl = string.Format("http://localhost:{0}/Blaise/Administer/Services/NotifyService", managementcommunicationport);
          List<PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta> allinstruments = new DeployLogic().GetListOfInstruments();
          PritaNor.Blaise.Security.BlaiseTokens tokens = TokenProvider.GetServiceToken();
          foreach (var instrument in allinstruments)
          {
            var proxy = new NotifyServiceClientSuperProxy(hostname, managementcommunicationport, tokens);
            proxy.NotifyInstrumentChangedWebserver(instrument, hostname, commerscialwebserverport);
          }
        }
        catch (Exception e)
        {
          Trace.TraceError("{0}{1}{2}", e.Message, Environment.NewLine, e.ToString());
        }
      };
      // The notifications run in the background. Their failures are traced and never reach the
      // caller.
      Task.Factory.StartNew(a);
    }

    public virtual string ReadCommercialWebServer()
    {
      IDeployManagerFactory factory = CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      return impl.GetCommercialWebserver();
    }



    public virtual string ReadCommercialWebServer(string serverpark)
    {
      return null;
    }

    public bool IsInteractiveConnectionAllowed()
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      // Make exceptions for standby
      ServerType type = impl.GetServerType();
      // A Standby server never allows interactive connections. Otherwise ADMIN must be among the
      // defined roles, compared ignoring case.
      if (type != ServerType.Standby)
      {
        string[] roles = impl.GetDefinedRoles();
        bool admin = roles.Any(x => x.Equals("ADMIN", StringComparison.CurrentCultureIgnoreCase));
        Trace.TraceInformation("Server with roles {0}. Interactive connection {1}allowed.", string.Join(", ", roles), admin ? string.Empty : "NOT ");
        return admin;
      }
      else
      {
        Trace.TraceInformation("Server of type {0}. Interactive connection NOT allowed.", type);
        return false;
      }

    }

    public virtual string ReadMasterAddress()
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      return impl.GetMasterAddress();
    }

    /// <param name="serverPark">if string.IsNullOrEmpty(serverPark) then LocalDevelopment</param>
    public virtual string ReadMasterAddress(string serverPark)
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      string output = impl.GetMasterAddress(serverPark);
      // Only LocalDevelopment gets a fallback to this machine and its management port when no
      // master address is stored.
      if (String.IsNullOrEmpty(output) && StringComparer.InvariantCultureIgnoreCase.Equals(serverPark, "LocalDevelopment"))
      {
        string computername = ServiceNames.LocalHost;
        int managementport = this.GetManagementCommunicationPort();
        output = String.Format("{0}:{1}", computername, managementport);
      }
      return output;
    }

    /// <summary>
    /// Verifies that entered ports of the serverpark match the chosen manamgement port. If not then update the serverpark with the new port.
    /// This function ignores all machines that are not local 
    /// </summary>
    /// <param name="parkAction">the delegate function to do. This can be simple saving an updated serverpark, or reinstalling the management service, or whatever you like</param>
    /// <returns>empty when all ok, but an error message when the function was aborted</returns>
    public virtual string VerifyAndCorrectPorts(Action<IServerParkDefinition> parkAction)
    {
      string ErrorMessage = string.Empty;

      try
      {
        int port = this.GetManagementCommunicationPort();
        int commport = this.GetExternalCommunicationPort();
        // loop through every serverpark and make sure the localmachines have correct management ports
        foreach (var park in this.ReadAllServerParkDefinitions<ServerParkDefinition201603>())
        {
          bool adminchanged = false;
          bool dataentrychanged = false;
          bool webchanged = false;
          // build up a list of hostname,islocal
          Dictionary<string, bool> ServerNamesAndIslocal = new Dictionary<string, bool>(); ;

          List<ServerDefinition3> NewListOfServers = new List<ServerDefinition3>();

          // for each server that you find
          foreach (var server in park.Servers)
          {
            // If local then fix port
            // Assume true and afterwards make one query for every machine that we cannot find in our list, not for every server in an enum
            // this reduces the number of DNS lookups that we have to do


            bool islocal = true;

            // The dictionary caches one Network.IsLocalmachine result per server name, so a
            // machine listed under several entries is looked up only once in this park. The name
            // is matched case-sensitively as the dictionary key.
            if (ServerNamesAndIslocal.ContainsKey(server.Name))
            {
              islocal = ServerNamesAndIslocal[server.Name];
            }
            else
            {
              islocal = Network.IsLocalmachine(server.Name);
              ServerNamesAndIslocal.Add(server.Name, islocal);
            }


            if (islocal)
            {
              // This loop walks the Roles array the foreach started with. UpdateRolesPort may
              // assign a new array to server.Roles, but that does not change the sequence being
              // iterated, so every original role is still visited.
              foreach (var role in server.Roles)
              {
                //Loop over all roles defined on this server
                switch (role)
                {
                  case "WEB":
                    break;
                  case "ADMIN":

                    // A configured port of 0 turns correction off for ADMIN entries. An entry
                    // already on the configured port is left alone.
                    if (server.Port != port && port != 0)
                    {
                      // port mismatch, change it and install the new management service
                      Trace.TraceWarning("Machine [{1}] in serverpark [{0}] needs to update [{4}] from port [{2}] to [{3}]", park.Name, server.Name, server.Port, port, role);
                      BlaiseServerParkTrace.TraceInformation("Machine [{1}] in serverpark [{0}] needs to update [{4}] from port [{2}] to [{3}]", park.Name, server.Name, server.Port, port, role);
                      // The example under UpdateRolesPort shows how an entry is split when only
                      // some of its roles need the new port.
                      UpdateRolesPort(port, NewListOfServers, server, "ADMIN");
                      adminchanged = true;
                      server.Status = "Port mismatch";

                      // mark park as we need to update the management port
                    }
                    break;
                  case "DATAENTRY":
                  case "RESOURCE":
                  case "AUDITTRAIL":
                  case "DATA":
                  case "SESSION":
                  case "CATI":
                  case "CLASSIFICATION":

                    // should the server have both ports? Looks like right now they are 
                    // "shared" and thus one has to be right..
                    // The problem is that cati can have two definitions on the same machine
                    //                                                      
                    // Is this still true:
                    // "For instance if you set the external port to 90, then simply #BlaiseServerParkeHelper#can't see the 
                    // difference between a CATI and a Data service".
                    if (server.Port != commport && commport != 0) 
                    {
                      // port mismatch, change it
                      // external port
                      Trace.TraceWarning("Machine [{1}] in serverpark [{0}] needs to update [{4}] from port [{2}] to [{3}]", park.Name, server.Name, server.Port, commport, role);
                      BlaiseServerParkTrace.TraceInformation("Machine [{1}] in serverpark [{0}] needs to update [{4}] from port [{2}] to [{3}]", park.Name, server.Name, server.Port, commport, role);
                      UpdateRolesPort(commport, NewListOfServers, server, "DATAENTRY", "RESOURCE", "AUDITTRAIL", "DATA", "SESSION", "CATI", "CLASSIFICATION");
                      dataentrychanged = true;
                      server.Status = "Port mismatch";
                      // mark park as we need to update the communication port
                    }
                    break;
                }

                // Verification has been done on server and role
                // if port changed, don't fix it here because we are iterating the collection, we have no idea
                // what happens when we change the enum somewhere in itself.
                // mark the park with dirty page and let the outer function decide what it wants to do with a 
                // serverpark that has changed

              }
            }
          }
          if (adminchanged || dataentrychanged || webchanged)
          {
            // Union appends the split-off entries from NewListOfServers to the existing entries
            // and drops items that are equal under default equality. The original entries keep
            // only the roles that were not moved.
            park.Servers = park.Servers.Union(NewListOfServers).ToArray();

            // perform the updateServerParkDefinition, because this also does a reinstall of the 
            // BlaiseManagementService
            //update the entire serverpark definition
            this.VerifyAndCorrectLoadbalancer(park);
            parkAction(park);
          }
          else
          {
            // A park is passed to parkAction only if something changed. Here that means the
            // loadbalancer URL was rewritten, which also has to be stored.
            if (VerifyAndCorrectLoadbalancer(park))
            {// fixing the loadbalancer port triggers store of serverpark
              parkAction(park);
            }
          }
        }
      }
      catch (System.Exception e)
      {
        Trace.TraceError("AutoCorrect ManagementService error: {0} \nDetails: {1}", e.Message, e.ToString());
        BlaiseServerParkTrace.TraceInformation("VerifyAndCorrectPorts: error: {0} \nDetails: {1}", e.Message, e.ToString());
        ErrorMessage = e.Message;
      }
      return ErrorMessage;
    }

    public virtual void UpdateRolesPort(int newPort, List<ServerDefinition3> listOfNewServers, ServerDefinition3 server, params string[] RolesToUpdate)
    {
      // If the entry holds any role outside RolesToUpdate, it is split. For example, ADMIN+WEB on
      // port 8031 with a new ADMIN port of 8040 gives a new entry (ADMIN, 8040) in
      // listOfNewServers, and the original entry keeps WEB on 8031. If all of its roles are in
      // RolesToUpdate, the port is changed in place.
      if (!server.Roles.All(x => RolesToUpdate.Contains(x)))
      {
        // The new entry is copied from the server through the ServerDefinition3 copy constructor,
        // then its Roles and Port are overridden. This entry is only added to the park later, when
        // the caller performs the Union.
        listOfNewServers.Add(new ServerDefinition3(server)
        {
          Roles = server.Roles.Where(x => RolesToUpdate.Contains(x)).ToArray(),
          Port = newPort
        });

        server.Roles = server.Roles.Where(x => !RolesToUpdate.Contains(x)).ToArray();
      }
      else
      {
        server.Port = newPort;
      }
    }

    /// <summary>
    /// Verify and correct loadbalancer
    /// </summary>
    /// <param name="park"></param>
    /// <returns></returns>
    public virtual bool VerifyAndCorrectLoadbalancer(IServerParkDefinition park)
    {
      // check the loadbalancer as well for changes 
      if (park is IHasLoadBalancer)
      {
        IHasLoadBalancer lb = park as IHasLoadBalancer;
        if (!String.IsNullOrEmpty(lb.LoadBalancer))
        {
          bool update = true;
          Match match = new Regex("^(?<binding>\\S*)://(?<machine>(\\w|.)*):(?<port>\\d*)").Match(lb.LoadBalancer);
          if (match.Success)
          {
            string machine = match.Groups["machine"].Value;
            string binding = match.Groups["binding"].Value;
            // An empty port group after the colon makes int.Parse throw, and the exception escapes
            // to the caller.
            int port = int.Parse(match.Groups["port"].Value);
            Trace.TraceInformation("Park has loadbalancer {0} with binding {1} on port {2}", machine, binding, port);
            BlaiseServerParkTrace.TraceInformation("VerifyAndCorrectLoadbalancer: Park has loadbalancer {0} with binding {1} on port {2}", machine, binding, port);
            // check it exists in the park
            bool matchingServerFound =  park.GetServers().Where(x => x.Port == port).Where(x => machine.Equals(x.Name, StringComparison.InvariantCultureIgnoreCase) || machine.Equals(x.ExternalName, StringComparison.InvariantCultureIgnoreCase)).Where(x => (x is IHasBinding && binding.Equals((x as IHasBinding).Binding, StringComparison.InvariantCultureIgnoreCase)) || (!(x is IHasBinding) && binding.Equals("http", StringComparison.InvariantCultureIgnoreCase))).Any();
            if (!matchingServerFound)
            {
              Trace.TraceWarning("Park {0} has no matching loadbalancer server {1}. Performing update", park.Name, lb.LoadBalancer);
              BlaiseServerParkTrace.TraceInformation("VerifyAndCorrectLoadbalancer: Park {0} has no matching loadbalancer server {1}. Performing update", park.Name, lb.LoadBalancer);
            }
            update = !matchingServerFound;
          }
          // If the URL does not match the pattern at all, update stays true, so a URL that cannot
          // be parsed is also rebuilt from the park's servers.
          if (update)
          {
            IServerDefinition LoadbalancerDefinition = DetermineLoadbalancer(park);
            if (LoadbalancerDefinition is IServerDefinition)
            {
              string newUrl = GetLoadbalancerUrl(LoadbalancerDefinition);
              Trace.TraceWarning("Updating loadbalancer from {0} to {1}", lb.LoadBalancer, newUrl);
              BlaiseServerParkTrace.TraceInformation("VerifyAndCorrectLoadbalancer: Updating loadbalancer from {0} to {1}", lb.LoadBalancer, newUrl);
              lb.LoadBalancer = newUrl;
              return true;
            }
          }
          // The result is false when nothing was rewritten, including when no DATAENTRY server
          // exists to derive a new URL from.
          return false;
        }
      }
      return false;
    }

    /// <summary>
    /// Verifies that entered bindings of the serverpark match the chosen manamgement binding. If not then update the serverpark with the new binding.
    /// This function ignores all machines that are not local 
    /// </summary>
    /// <param name="parkAction">the delegate function to do. This can be simple saving an updated serverpark, or reinstalling the management service, or whatever you like</param>
    /// <returns>empty when all ok, but an error message when the function was aborted</returns>
    public virtual string VerifyAndCorrectBindings(Action<IServerParkDefinition> parkAction)
    {
      string ErrorMessage = string.Empty;
      try
      {
        string managementbinding = this.GetManagementBinding();
        string externalbinding = this.GetExternalBinding();
        var name = ServiceNames.LocalHost;
        // loop through every serverpark and make sure the localmachines have correct management ports
        foreach (var park in this.ReadAllServerParkDefinitions<ServerParkDefinition201603>())
        {
          bool adminchanged = false;
          bool dataentrychanged = false;

          List<ServerDefinition3> NewListOfServers = new List<ServerDefinition3>();

          // for each server that you find
          foreach (var server in park.Servers)
          {

            // If local then fix the binding
            // just compare the exact name, to keep the number of lookups low
            if (name == Network.ResolveDnsName(server.Name))
            {

              // loop over all our roles, as soon as a role needs another binding, split the entry so that every binding has its own machine entry for that role only
              foreach (var role in server.Roles)
              {
                //Loop over all roles defined on this server
                switch (role)
                {
                  case "WEB":
                    break;
                  case "ADMIN":

                    if (!StringComparer.InvariantCultureIgnoreCase.Equals(server.Binding, managementbinding))
                    {
                      // port mismatch, change it and install the new management service
                      Trace.TraceWarning("Machine [{1}] in serverpark [{0}] needs to update [{4}] from binding [{2}] to [{3}]", park.Name, server.Name, server.Binding, managementbinding, role);
                      BlaiseServerParkTrace.TraceInformation("VerifyAndCorrectBindings: Machine [{1}] in serverpark [{0}] needs to update [{4}] from binding [{2}] to [{3}]", park.Name, server.Name, server.Binding, managementbinding, role);
                      UpdateRolesBinding(managementbinding, NewListOfServers, server, "ADMIN");
                      adminchanged = true;
                      server.Status = "Binding mismatch";

                      // mark park as we need to update the management port
                    }
                    break;
                  case "DATAENTRY":
                  case "RESOURCE":
                  case "AUDITTRAIL":
                  case "DATA":
                  case "SESSION":
                  case "CATI":
                  case "CLASSIFICATION":

                    if (!StringComparer.InvariantCultureIgnoreCase.Equals(server.Binding, externalbinding))
                    {
                      // port mismatch, change it
                      // external port
                      Trace.TraceWarning("Machine [{1}] in serverpark [{0}] needs to update [{4}] from binding [{2}] to [{3}]", park.Name, server.Name, server.Binding, externalbinding, role);
                      BlaiseServerParkTrace.TraceInformation("VerifyAndCorrectBindings: Machine [{1}] in serverpark [{0}] needs to update [{4}] from binding [{2}] to [{3}]", park.Name, server.Name, server.Binding, externalbinding, role);
                      UpdateRolesBinding(externalbinding, NewListOfServers, server, "DATAENTRY", "RESOURCE", "AUDITTRAIL", "DATA", "SESSION", "CATI", "CLASSIFICATION");
                      dataentrychanged = true;
                      server.Status = "Binding mismatch";
                      // mark park as we need to update the communication port
                    }
                    break;
                }
              }
            }
          }
          if (adminchanged || dataentrychanged)
          {
            park.Servers = park.Servers.Union(NewListOfServers).ToArray();

            // perform the updateServerParkDefinition, because this also does a reinstall of the 
            // BlaiseManagementService
            //update the entire serverpark definition
            this.VerifyAndCorrectLoadbalancer(park);
            parkAction(park);
          }
          else
          {
            // fixing the loadbalancer port triggers store of serverpark
            if (VerifyAndCorrectLoadbalancer(park)) parkAction(park);
          }
        }
      }
      catch (System.Exception e)
      {
        Trace.TraceError("AutoCorrect ManagementService error: {0} \nDetails: {1}", e.Message, e.ToString());
        BlaiseServerParkTrace.TraceInformation("VerifyAndCorrectBindings: error: {0} \nDetails: {1}", e.Message, e.ToString());
        ErrorMessage = e.Message;
      }
      return ErrorMessage;
    }

    public virtual void UpdateRolesBinding(string newBinding, List<ServerDefinition3> listOfNewServers, ServerDefinition3 server, params string[] RolesToUpdate)
    {
      // This follows the same split rule as UpdateRolesPort, but for the binding. For example,
      // ADMIN+DATA with binding http, moving ADMIN to https, gives a new entry (ADMIN, https), and
      // the original keeps DATA on http.
      if (!server.Roles.All(x => RolesToUpdate.Contains(x)))
      {
        listOfNewServers.Add(new ServerDefinition3(server)
        {
          Roles = server.Roles.Where(x => RolesToUpdate.Contains(x)).ToArray(),
          Binding = newBinding
        });

        server.Roles = server.Roles.Where(x => !RolesToUpdate.Contains(x)).ToArray();
      }
      else
      {
        server.Binding = newBinding;
      }
    }

    public PritaNor.Blaise.Administer.DataContract.Deploy.Root[] ReadAllLogicalRoots()
    {
      return null;
    }

    public PritaNor.Blaise.Administer.DataContract.Deploy.Website[] ReadAllWebsites()
    {
      return new PritaNor.Blaise.Administer.DataContract.Deploy.Website[0];
    }

    public void CreateLogicalRoot(PritaNor.Blaise.Administer.DataContract.Deploy.Root logicalRootToCreate)
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(true);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      BlaiseServerParkTrace.TraceInformation("CreateLogicalRoot {0}", (logicalRootToCreate ?? new DataContract.Deploy.Root()).Name);
      impl.InsertLogicalRoot(logicalRootToCreate) ;
    }

    public void DeleteLogicalRoot(PritaNor.Blaise.Administer.DataContract.Deploy.Root logicalRootToDelete)
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(true);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      BlaiseServerParkTrace.TraceInformation("DeleteLogicalRoot {0}", (logicalRootToDelete ?? new DataContract.Deploy.Root()).Name);
      impl.DeleteLogicalRoot(logicalRootToDelete);
    }

    public ServerParkDefinition3 ReadServerParkDefinition3(string nameOfDefinition)
    {
      IDeployManagerFactory factory = this.CreateManagerFactory(false);
      IServerParkDefinitionManager impl = factory.ServerParkDefinitionManager;
      return impl.GetServerParkDefinition3(nameOfDefinition);
    }
  }
}
