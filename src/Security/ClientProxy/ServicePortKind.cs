/*
 * Selects which configured communication port a proxy uses; the member name prefixes the app
 * setting key, so Management reads "ManagementCommunicationPort".
 */
namespace PritaNor.Blaise.Security.ClientProxy
{
    public enum ServicePortKind
    {
        Internal,
        External,
        Management
    }
}
