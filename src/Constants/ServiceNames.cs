namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the service names as used by binding
    /// </summary>
    public static class ServiceNames
    {
        public static string RuntimeServices = "Blaise 5 Services";
        public static string RuntimeServicesInternalName = "BlaiseServices5";
        public static string RuntimeServicesAssemblyName = "PritaNor.Blaise.Runtime.ServicesHost.exe";

        public static string ClassificationAddress = "http://{0}:{1}/Blaise/Runtime/Services/ClassificationService";
        public static string DataAddress = "http://{0}:{1}/Blaise/Runtime/Services/DataService";
        public static string DataEntryAddress = "http://{0}:{1}/Blaise/Runtime/Services/DataEntryService";
        public static string DataEntry2Address = "http://{0}:{1}/Blaise/Runtime/Services/DataEntryService2";
        /// <summary>
        /// These two templates have one placeholder at the very front and no scheme, so the value
        /// given for {0} must already carry the scheme, the host and any port.
        /// </summary>
        public static string LoadBalancerAddress = "{0}/Blaise/Administer/Services/LoadBalancerService";
        public static string PackageAddress = "{0}/Blaise/Runtime/Services/PackageService";
        public static string ResourceAddress = "http://{0}:{1}/Blaise/Runtime/Services/ResourceService";
        /// <summary>
        /// Resource2Address and DataEntry2Address differ from their neighbours only by the trailing
        /// 2 in the path.
        /// </summary>
        public static string Resource2Address = "http://{0}:{1}/Blaise/Runtime/Services/ResourceService2";
        public static string SessionAddress = "http://{0}:{1}/Blaise/Runtime/Services/SessionService";
        public static string ConfigurationAddress = "http://{0}:{1}/Blaise/Runtime/Services/ConfigurationService";
        public static string RulesAddress = "http://{0}:{1}/Blaise/Runtime/Services/RulesService";
        public static string InstrumentDefinitionAddress = "http://{0}:{1}/Blaise/Runtime/Services/InstrumentDefinitionService";
        public static string AuditTrailAddress = "http://{0}:{1}/Blaise/Runtime/Services/AuditTrailService";

        public static string SecurityManagementAddress = "http://{0}:{1}/Blaise/Security/Services/SecurityManagementService";
        public static string SecurityTokenServiceAddress = "http://{0}:{1}/Blaise/Security/Services/SecurityTokenService";

        public static string DeployAddress = "http://{0}:{1}/Blaise/Administer/Services/Deploy";
        public static string NotifyAddress = "http://{0}:{1}/Blaise/Administer/Services/NotifyService";
        public static string RESTAddress = "http://{0}:{1}/Blaise/Administer/Services/REST";

        public static string PublishAddress = "http://{0}:{1}/Blaise/ServerEvents/Services/PublishService";
        public static string EventsCallbackAddress = "http://{0}:{1}/Blaise/ServerEvents/Services/EventsCallbackService";
        public static string EventsAddress = "http://{0}:{1}/Blaise/ServerEvents/Services/EventsService";

        public static string ReportingAddress = "http://{0}:{1}/Blaise/Administer/Services/ReportingService";

        public static string CatiDataAddress = "http://{0}:{1}/Blaise/Runtime/Services/CatiDataService";
        public static string CatiManagementAddress = "http://{0}:{1}/Blaise/Runtime/Services/CatiManagementService";

        /// <summary>
        /// Dns.GetHostName is called once, when the type's static fields are initialized, so this
        /// holds the machine name as it was at that moment. If that call throws, the failure
        /// surfaces as a TypeInitializationException on first use of the class.
        /// </summary>
        public static string LocalHost = System.Net.Dns.GetHostName();

        public static string ZipPostFix = "Zip";
    }
}
