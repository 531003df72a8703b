// Stands in for the executable that shipped Layout.ControlsPdf's start: it calls Start.Main of the library with the
// command line as given (a folder of page XML files or the XML files themselves, and the PDF to write).
namespace PritaNor.Blaise.Layout.ControlsPdf.Output.Launcher
{
    public static class Program
    {
        [System.STAThread]
        public static void Main(string[] args)
        {
            Start.Main(args);
        }
    }
}
