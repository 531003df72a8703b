/*
 * Enumerates sources a resource file name can come from, including Unknown.
 */
namespace PritaNor.Blaise.Layout.Resource
{
    public enum ResourceFileNameOrigin
    {
        FirstResourceFileInProject,
        ProjectSettings,
        SolutionSettings,
        Default,
        Unknown
    }
}
