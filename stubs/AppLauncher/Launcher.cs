// Stands in for Android's part in running the app (part 098): as Android does from the manifest, it creates the
// app's Application class (the one marked [Application]) and its main launcher activity ([Activity(MainLauncher = true)]),
// runs their lifecycle through the Android stand-in, then delivers what a person does, one command a line (from the
// arguments, else from standard input):
//   tap <id>      clicks the view with that Resource.Id name in the top activity (or the shown dialog)
//   longtap <id>  long-clicks it
//   menu <id>     picks that options-menu item
//   open <uri>    delivers a VIEW intent (e.g. com.blaise.dataentry://StartApp) to the activity whose intent filter takes it
//   back          presses the back key
//   show          prints the top activity, its title, the shown dialog and the toasts
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace PritaNor.Blaise.AppLauncher
{
    public static class Launcher
    {
        private static Assembly _app;
        private static Type _ids;
        private static int _toastsPrinted;

        public static int Main(string[] args)
        {
            _app = typeof(PritaNor.Blaise.Shared.App.SurveyInfo).Assembly;
            Type[] types = _app.GetTypes();
            Type main = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttributes<ActivityAttribute>().Any(a => a.MainLauncher));
            if (main == null)
            {
                Console.Error.WriteLine("No main launcher activity in " + _app.GetName().Name + " (part 098 is not in the build yet).");
                return 1;
            }
            _ids = _app.GetType(main.Namespace + ".Resource+Id");

            Type applicationType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute)));
            var application = applicationType != null ? (Application)Activator.CreateInstance(applicationType) : new Application();
            Application.Context = application;
            application.OnCreate();

            var activity = (Activity)Activator.CreateInstance(main);
            activity.Launch(new Intent(application, main) { Action = "android.intent.action.MAIN" }, null);
            Show();

            IEnumerable<string> commands = args.Length > 0 ? args : ReadLines(Console.In);
            foreach (string line in commands)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                if (words[0] == "quit")
                {
                    break;
                }
                try
                {
                    Run(words[0], words.Length > 1 ? words[1] : null, types);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.GetType().Name + ": " + e.Message);
                }
                PrintToasts();
            }
            return 0;
        }

        private static IEnumerable<string> ReadLines(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                yield return line;
            }
        }

        private static void Run(string command, string argument, Type[] types)
        {
            Activity top = Activity.Running.LastOrDefault();
            switch (command)
            {
                case "tap":
                    Console.WriteLine(FindView(top, argument).PerformClick() ? "tapped " + argument : "nothing handles a tap on " + argument);
                    break;
                case "longtap":
                    Console.WriteLine(FindView(top, argument).PerformLongClick() ? "long-tapped " + argument : "nothing handles a long tap on " + argument);
                    break;
                case "menu":
                    top.PerformOptionsItem(Id(argument));
                    break;
                case "open":
                    Open(Android.Net.Uri.Parse(argument), types);
                    break;
                case "back":
                    top.OnBackPressed();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: tap <id>, longtap <id>, menu <id>, open <uri>, back, show, quit");
                    break;
            }
        }

        /// <summary>
        /// Android starts the activity whose intent filter names the uri's scheme and host (any host where the
        /// filter names none); each start makes a new instance.
        /// </summary>
        private static void Open(Android.Net.Uri uri, Type[] types)
        {
            var target = new System.Uri(uri.ToString());
            Type activityType = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => string.Equals(f.DataScheme, target.Scheme, StringComparison.OrdinalIgnoreCase)
                    && (f.DataHost == null || string.Equals(f.DataHost, target.Host, StringComparison.OrdinalIgnoreCase))));
            if (activityType == null)
            {
                Console.WriteLine("no activity takes " + uri);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(activityType);
            activity.Launch(new Intent(Intent.ActionView, uri), Activity.Running.LastOrDefault());
            Show();
        }

        private static int Id(string name)
        {
            FieldInfo field = _ids?.GetField(name);
            if (field == null)
            {
                throw new ArgumentException("no Resource.Id named " + name);
            }
            return (int)field.GetValue(null);
        }

        private static View FindView(Activity top, string name)
        {
            int id = Id(name);
            View view = (Dialog.Current != null && Dialog.Current.IsShowing ? Dialog.Current.FindViewById(id) : null) ?? top?.FindViewById(id);
            if (view == null)
            {
                throw new ArgumentException("no view " + name + " on screen");
            }
            return view;
        }

        private static void Show()
        {
            Activity top = Activity.Running.LastOrDefault();
            Console.WriteLine(top == null ? "no activity running" : "activity: " + top.GetType().Name + (string.IsNullOrEmpty(top.Title) ? "" : " \"" + top.Title + "\""));
            if (Dialog.Current != null && Dialog.Current.IsShowing)
            {
                var alert = Dialog.Current as AlertDialog;
                Console.WriteLine("dialog: " + Dialog.Current.Title + (alert != null && !string.IsNullOrEmpty(alert.Message) ? " - " + alert.Message : ""));
            }
            PrintToasts();
        }

        private static void PrintToasts()
        {
            lock (Toast.Shown)
            {
                for (; _toastsPrinted < Toast.Shown.Count; _toastsPrinted++)
                {
                    Console.WriteLine("toast: " + Toast.Shown[_toastsPrinted]);
                }
            }
        }
    }
}
