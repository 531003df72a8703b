namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the server roles
    /// </summary>
    public static class ServerParkRoles
    {
        /// <summary>
        /// Administrator role
        /// </summary>
        public const string AdminRole = "ADMIN";

        /// <summary>
        /// Web service role
        /// </summary>
        public const string WebRole = "WEB";

        /// <summary>
        /// Data service role
        /// </summary>
        public const string DataRole = "DATA";

        /// <summary>
        /// Data Entry service role
        /// </summary>
        public const string DataEntryRole = "DATAENTRY";

        /// <summary>
        /// Resource service role
        /// </summary>
        public const string ResourceRole = "RESOURCE";

        /// <summary>
        /// Session service role
        /// </summary>
        public const string SessionRole = "SESSION";

        /// <summary>
        /// Audit Trail service role
        /// </summary>
        public const string AuditTrailRole = "AUDITTRAIL";

        /// <summary>
        ///  Cati service role
        /// </summary>
        public const string CatiRole = "CATI";
		
		/// <summary>
        ///  Classification service role
        /// </summary>
        public const string ClassificationRole = "CLASSIFICATION";

        /// <summary>
        /// All the allowed roles for a service
        /// </summary>
        public static readonly string[] AllowedRoles = new[] {
			AdminRole,
			WebRole,
			DataRole,
			DataEntryRole,
			ResourceRole,
			SessionRole,
			AuditTrailRole,
			CatiRole,
		};

        /// <summary>
        /// All the server roles
        /// </summary>
        public static readonly string[] AllRoles = new[] {
			AdminRole,
			WebRole,
			DataRole,
			DataEntryRole,
			ResourceRole,
			SessionRole,
			AuditTrailRole,
			CatiRole,
			ClassificationRole,
		};
    }
}
