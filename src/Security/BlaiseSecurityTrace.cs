/*
 * Sends information and warning messages to a single TraceSource named "Blaise.Security", created
 * in the static constructor, so listeners configured for that source receive them; every event
 * uses id 0 and passes the format arguments through.
 */
using System.Diagnostics;

namespace PritaNor.Blaise.Security
{
    public static class BlaiseSecurityTrace
    {
        private static TraceSource Implementation { get; set; }

        static BlaiseSecurityTrace()
        {
            Implementation = new TraceSource("Blaise.Security");
        }

        public static void TraceInformation(string format, params object[] args)
        {
            Implementation.TraceEvent(TraceEventType.Information, 0, format, args);
        }
    
        public static void TraceWarning(string format, params object[] args)
        {
            Implementation.TraceEvent(TraceEventType.Warning, 0, format, args);
        }
    }
}
