/*
 * Two-valued enum distinguishing Internal from External client locations.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
    public enum ClientLocation
    {
        Internal,
        External
    }
}
