// Stands in for Android's part in running the app (Runtime.DepAndroid2): as Android does from the manifest, it creates the
// app's Application class (the one marked [Application]) and its main launcher activity ([Activity(MainLauncher = true)]),
// runs their lifecycle through the Android stand-in, then delivers what a person does, one command a line (from the
// arguments, else from standard input):
//   tap <id|text>      clicks the view with that Resource.Id name in the top activity (or the shown dialog); else
//                      the dialog button, menu item, list item, grid row or view that shows that text
//   longtap <id|text>  long-clicks it
//   type <text>        enters the text in the field that has the focus (else the first field on screen)
//   menu <id>          picks that options-menu item
//   open <uri>         delivers a VIEW intent (e.g. com.blaise.dataentry://StartApp) to the activity whose intent filter takes it
//   back               presses the back key
//   show               prints the top activity, its title, the shown dialog or menu, the toasts and the texts and
//                      values on screen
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
using Syncfusion.SfDataGrid;

namespace PritaNor.Blaise.AppLauncher
{
    public static class Launcher
    {
        private static Assembly _app;
        private static Type[] _types;
        private static Type _ids;
        private static int _toastsPrinted;

        /// <summary>Where the launcher writes what is on screen; a test may point it elsewhere.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        public static int Main(string[] args)
        {
            if (!Start())
            {
                Console.Error.WriteLine("No main launcher activity in " + _app.GetName().Name + " (part 098 is not in the build yet).");
                return 1;
            }
            IEnumerable<string> commands = args.Length > 0 ? args : ReadLines(Console.In);
            foreach (string line in commands)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                Run(line);
            }
            return 0;
        }

        /// <summary>Creates the application and starts the main launcher activity; false when the app has none.</summary>
        public static bool Start()
        {
            _app = typeof(PritaNor.Blaise.Shared.App.SurveyInfo).Assembly;
            _types = _app.GetTypes();
            Type main = _types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttributes<ActivityAttribute>().Any(a => a.MainLauncher));
            if (main == null)
            {
                return false;
            }
            _ids = _app.GetType(main.Namespace + ".Resource+Id");

            Type applicationType = _types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute)));
            var application = applicationType != null ? (Application)Activator.CreateInstance(applicationType) : new Application();
            Application.Context = application;
            application.OnCreate();

            int busyBefore = BusyThreads();
            var activity = (Activity)Activator.CreateInstance(main);
            activity.Launch(new Intent(application, main) { Action = "android.intent.action.MAIN" }, null);
            Settle(busyBefore);
            Show();
            return true;
        }

        /// <summary>Ends the app as Android does when its process goes: every running activity finishes, top first, and none comes back.</summary>
        public static void Stop()
        {
            if (DialogShown)
            {
                Dialog.Current.Dismiss();
            }
            for (Activity top = Activity.Running.LastOrDefault(); top != null; top = Activity.Running.LastOrDefault())
            {
                top.FinishAffinity();
            }
        }

        private static IEnumerable<string> ReadLines(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                yield return line;
            }
        }

        /// <summary>Delivers one command line; a failure is printed, as the app would show nothing for it.</summary>
        public static void Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            int busyBefore = BusyThreads();
            try
            {
                Run(words[0], words.Length > 1 ? words[1] : null);
            }
            catch (Exception e)
            {
                Out.WriteLine("! " + e.GetType().Name + ": " + e.Message);
            }
            Settle(busyBefore);
            PrintToasts();
        }

        /// <summary>
        /// Waits, as a person waits for the app, until the work the command set going in the background is done:
        /// no more pool threads busy than before it (for a moment), at most a minute.
        /// </summary>
        private static void Settle(int busyBefore)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            for (int quiet = 0; quiet < 4 && DateTime.Now < end; )
            {
                System.Threading.Thread.Sleep(50);
                quiet = BusyThreads() <= busyBefore ? quiet + 1 : 0;
            }
        }

        private static int BusyThreads()
        {
            int workers, ports, maxWorkers, maxPorts;
            System.Threading.ThreadPool.GetAvailableThreads(out workers, out ports);
            System.Threading.ThreadPool.GetMaxThreads(out maxWorkers, out maxPorts);
            return maxWorkers - workers + maxPorts - ports;
        }

        private static void Run(string command, string argument)
        {
            Activity top = Activity.Running.LastOrDefault();
            switch (command)
            {
                case "tap":
                    Out.WriteLine(Tap(top, argument, false) ? "tapped " + argument : "nothing handles a tap on " + argument);
                    break;
                case "longtap":
                    Out.WriteLine(Tap(top, argument, true) ? "long-tapped " + argument : "nothing handles a long tap on " + argument);
                    break;
                case "type":
                    TypeText(top, argument ?? string.Empty);
                    break;
                case "menu":
                    top.PerformOptionsItem(Id(argument) ?? throw new ArgumentException("no Resource.Id named " + argument));
                    break;
                case "open":
                    Open(Android.Net.Uri.Parse(argument));
                    break;
                case "back":
                    top.OnBackPressed();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Out.WriteLine("commands: tap <id|text>, longtap <id|text>, type <text>, menu <id>, open <uri>, back, show, quit");
                    break;
            }
        }

        /// <summary>
        /// Android starts the activity whose intent filter names the uri's scheme and host (any host where the
        /// filter names none); each start makes a new instance.
        /// </summary>
        private static void Open(Android.Net.Uri uri)
        {
            var target = new System.Uri(uri.ToString());
            Type activityType = _types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => string.Equals(f.DataScheme, target.Scheme, StringComparison.OrdinalIgnoreCase)
                    && (f.DataHost == null || string.Equals(f.DataHost, target.Host, StringComparison.OrdinalIgnoreCase))));
            if (activityType == null)
            {
                Out.WriteLine("no activity takes " + uri);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(activityType);
            activity.Launch(new Intent(Intent.ActionView, uri), Activity.Running.LastOrDefault());
            Show();
        }

        private static int? Id(string name)
        {
            FieldInfo field = _ids?.GetField(name ?? string.Empty);
            return field == null ? (int?)null : (int)field.GetValue(null);
        }

        private static bool DialogShown { get { return Dialog.Current != null && Dialog.Current.IsShowing; } }

        /// <summary>What the person sees: the shown dialog, else the top activity's content.</summary>
        private static View Screen(Activity top)
        {
            return DialogShown ? Dialog.Current.Window.DecorView : top?.Window.DecorView;
        }

        /// <summary>
        /// A view with that Resource.Id name, else what shows that text: a button of the shown dialog, an item of
        /// the open context menu, a list item, a view, an item of a toolbar's menu.
        /// </summary>
        private static bool Tap(Activity top, string target, bool longTap)
        {
            int? id = Id(target);
            View byId = id == null ? null : (DialogShown ? Dialog.Current.FindViewById(id.Value) : null) ?? top?.FindViewById(id.Value);
            if (byId != null)
            {
                // A tap on a text field gives it the focus, which handles the tap.
                return longTap ? byId.PerformLongClick() : (byId is EditText && byId.RequestFocus()) | byId.PerformClick();
            }
            var alert = DialogShown ? Dialog.Current as AlertDialog : null;
            Button button = alert == null ? null : new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }
                .Select(b => alert.GetButton((int)b)).FirstOrDefault(b => b != null && Shows(b, target));
            if (button != null)
            {
                return button.PerformClick();
            }
            IMenuItem contextItem = ContextMenu.Current == null ? null : Items(ContextMenu.Current).FirstOrDefault(i => Same(i.TitleFormatted, target));
            if (contextItem != null)
            {
                return ContextMenu.Current.PerformIdentifierAction(contextItem.ItemId, 0);
            }
            foreach (View view in Views(Screen(top)))
            {
                var grid = view as SfDataGrid;
                int row = grid == null ? -1 : GridRows(grid).TakeWhile(r => !Cells(grid, r).Any(c => Same(c, target))).Count();
                if (grid != null && row < GridRows(grid).Count())
                {
                    grid.PerformSelect(row + 1);
                    return true;
                }
                var list = view as AdapterView;
                if (list != null)
                {
                    int count = list is ListView ? ((ListView)list).Adapter?.Count ?? 0 : 0;
                    for (int position = 0; position < count; position++)
                    {
                        View item = list.GetItemView(position);
                        if (Views(item).Any(v => Shows(v, target)))
                        {
                            return longTap ? list.PerformItemLongClick(position) : list.PerformItemClick(item, position, position);
                        }
                    }
                }
                else if (Shows(view, target))
                {
                    return longTap ? view.PerformLongClick() : view.PerformClick();
                }
            }
            foreach (var toolbar in Views(Screen(top)).OfType<Android.Support.V7.Widget.Toolbar>())
            {
                IMenuItem item = Items(toolbar.Menu).FirstOrDefault(i => Same(i.TitleFormatted, target));
                if (item != null)
                {
                    return toolbar.Menu.PerformIdentifierAction(item.ItemId, 0);
                }
            }
            throw new ArgumentException("no view " + target + " on screen");
        }

        /// <summary>Enters the text as the field's content, key by key, in the focused field or else the first one.</summary>
        private static void TypeText(Activity top, string text)
        {
            View screen = Screen(top);
            EditText field = screen?.FindFocus() as EditText ?? Views(screen).OfType<EditText>().FirstOrDefault();
            if (field == null)
            {
                throw new ArgumentException("no field on screen");
            }
            field.RequestFocus();
            field.Text = string.Empty;
            field.PerformTyping(text);
            Out.WriteLine("typed " + text);
        }

        private static IEnumerable<object> GridRows(SfDataGrid grid)
        {
            return (grid.ItemsSource as System.Collections.IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
        }

        /// <summary>A row's values in the grid's columns, each read from the row's property that the column maps.</summary>
        private static IEnumerable<string> Cells(SfDataGrid grid, object row)
        {
            return grid.Columns.Select(c => Convert.ToString(row.GetType().GetProperty(c.MappingName)?.GetValue(row)));
        }

        private static IEnumerable<IMenuItem> Items(IMenu menu)
        {
            return Enumerable.Range(0, menu.Size()).Select(menu.GetItem).Where(i => i.IsVisible);
        }

        /// <summary>The view and the views inside it that are not gone, in the order they are laid out.</summary>
        private static IEnumerable<View> Views(View view)
        {
            if (view == null || view.Visibility == ViewStates.Gone)
            {
                yield break;
            }
            yield return view;
            var group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                foreach (View child in Views(group.GetChildAt(i)))
                {
                    yield return child;
                }
            }
        }

        private static bool Shows(View view, string text)
        {
            var textView = view as TextView;
            return textView != null && !(textView is EditText) && Same(textView.Text, text);
        }

        private static bool Same(string shown, string text)
        {
            return shown != null && string.Equals(shown.Trim(), text?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static void Show()
        {
            Activity top = Activity.Running.LastOrDefault();
            Out.WriteLine(top == null ? "no activity running" : "activity: " + top.GetType().Name + (string.IsNullOrEmpty(top.Title) ? "" : " \"" + top.Title + "\""));
            if (DialogShown)
            {
                var alert = Dialog.Current as AlertDialog;
                Out.WriteLine("dialog: " + Dialog.Current.Title + (alert != null && !string.IsNullOrEmpty(alert.Message) ? " - " + alert.Message : ""));
                if (alert != null)
                {
                    string buttons = string.Join(" | ", new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }
                        .Select(b => alert.GetButton((int)b)).Where(b => b != null).Select(b => b.Text));
                    if (buttons.Length > 0)
                    {
                        Out.WriteLine("buttons: " + buttons);
                    }
                }
            }
            if (ContextMenu.Current != null)
            {
                Out.WriteLine("menu: " + ContextMenu.Current.HeaderTitle + " - " + string.Join(" | ", Items(ContextMenu.Current).Select(i => i.TitleFormatted)));
            }
            PrintToasts();
            foreach (string line in Describe(Screen(top)))
            {
                Out.WriteLine("  " + line);
            }
        }

        /// <summary>One line for each text and value shown: fields in [brackets], check boxes and radio buttons as (x) or ( ).</summary>
        private static IEnumerable<string> Describe(View screen)
        {
            foreach (View view in Views(screen))
            {
                var toolbar = view as Android.Support.V7.Widget.Toolbar;
                var list = view as ListView;
                var grid = view as SfDataGrid;
                PropertyInfo checkedProperty = view.GetType().GetProperty("Checked", typeof(bool));
                if (toolbar != null)
                {
                    string items = string.Join(" | ", Items(toolbar.Menu).Select(i => i.TitleFormatted));
                    if (!string.IsNullOrEmpty(toolbar.Title) || items.Length > 0)
                    {
                        yield return "bar: " + toolbar.Title + (items.Length > 0 ? " - " + items : "");
                    }
                }
                else if (grid != null)
                {
                    yield return "grid: " + string.Join(" | ", grid.Columns.Select(c => c.HeaderText));
                    foreach (object row in GridRows(grid))
                    {
                        yield return "row: " + string.Join(" | ", Cells(grid, row));
                    }
                }
                else if (list != null)
                {
                    for (int position = 0; position < (list.Adapter?.Count ?? 0); position++)
                    {
                        yield return "item: " + string.Join(" / ", Views(list.GetItemView(position)).OfType<TextView>()
                            .Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)));
                    }
                }
                else if (view is EditText)
                {
                    yield return "[" + ((EditText)view).Text + "]";
                }
                else if (checkedProperty != null)
                {
                    yield return ((bool)checkedProperty.GetValue(view) ? "(x) " : "( ) ") + (view as TextView)?.Text;
                }
                else if (view is TextView && !string.IsNullOrEmpty(((TextView)view).Text))
                {
                    yield return ((TextView)view).Text;
                }
            }
        }

        private static void PrintToasts()
        {
            lock (Toast.Shown)
            {
                for (; _toastsPrinted < Toast.Shown.Count; _toastsPrinted++)
                {
                    Out.WriteLine("toast: " + Toast.Shown[_toastsPrinted]);
                }
            }
        }
    }
}
