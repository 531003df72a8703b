/*
 * Static tracing entry point for the session service classes, which call it with composite format
 * strings and arguments.
 */
using System.Diagnostics;

namespace PritaNor.Blaise.Runtime.Session.ServiceContract
{
    public static class BlaiseSessionTrace
    {
        private static TraceSource Implementation { get; set; }

        static BlaiseSessionTrace()
        {
            // Runs once, before any member is first used, so every caller shares the one source
            // named "Blaise.Session".
            Implementation = new TraceSource("Blaise.Session");
        }

        public static void TraceInformation(string format, params object[] args)
        {
        }

        public static void TraceWarning(string format, params object[] args)
        {
        }
    }
}
