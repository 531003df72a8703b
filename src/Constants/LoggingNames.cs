/*
 * Holds one absolute folder path for XML logs, as a static field that can be reassigned.
 */
namespace PritaNor.Blaise.Constants
{
    public static class LoggingNames
    {
        public static string LogXmlFolder = @"D:\xml";
    }
}
