using System.Diagnostics;

namespace PritaNor.Blaise.Shared.Util
{
    /// <summary>
    /// Progress and error messages, written to the trace listeners of the application.
    /// </summary>
    public static class Logger
    {
        public static void Log(string message)
        {
            Trace.WriteLine(message, "Blaise");
        }
    }
}
