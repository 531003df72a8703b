/*
 * Sends server-park diagnostics through one shared TraceSource, created once by the static
 * constructor; both methods emit formatted events with id 0 at Information or Warning level.
 */
using System.Diagnostics;

namespace PritaNor.Blaise.Administer.Deploy.Shared
{
    public static class BlaiseServerParkTrace
    {
        private static TraceSource Implementation { get; set; }

        static BlaiseServerParkTrace()
        {
            Implementation = new TraceSource("Blaise.ServerPark");
        }

        public static void TraceInformation(string format, params object[] args)
        {
            // The source's switch decides whether this event reaches any listener.
            Implementation.TraceEvent(TraceEventType.Information, 0, format, args);
        }

        public static void TraceWarning(string format, params object[] args)
        {
            Implementation.TraceEvent(TraceEventType.Warning, 0, format, args);
        }
    }
}
