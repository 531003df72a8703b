namespace PritaNor.Blaise.Security.DataContract.Management
{
    /// <summary>
    /// Values of ActionPermission.Permission; the same numbers as Security.Permissions.
    /// </summary>
    public enum ActionPermissionBitVal
    {
        Deny = 0,
        Allow = 1
    }
}
