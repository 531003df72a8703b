// Stands in for Android (Xamarin.Android's Android.Content.Res): the app's resources. Ids come from the app's
// Resource class (the one marked ResourceDesigner(IsApplication = true)) and from Android.Resource; the files are
// the app's Resources/ folder, built into the assembly as "Resources/<kind>/<name>.xml".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        /// <summary>
        /// Screen sizes and orientation are fixed values in this stub, while Android reports the
        /// device's own.
        /// </summary>
        public int ScreenWidthDp { get; set; } = 1080;
        public int ScreenHeightDp { get; set; } = 1920;
    }

    /// <summary>The app's assets, built into the assembly as "Assets/<name>"; an asset that is not there throws.</summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public Stream Open(string fileName)
        {
            Assembly app = ResourceIdManager.ApplicationResource?.Assembly;
            Stream stream = app?.GetManifestResourceStream("Assets/" + fileName);
            if (stream == null)
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return stream;
        }
    }

    /// <summary>Colours by state set, in order.</summary>
    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors) { States = states; Colors = colors; }

        public int[][] States { get; private set; }
        public int[] Colors { get; private set; }
    }

    public class Resources : Java.Lang.Object
    {
        public static readonly XNamespace AndroidNamespace = "http://schemas.android.com/apk/res/android";

        private static Resources _system;
        private readonly Dictionary<int, KeyValuePair<string, string>> _names = new Dictionary<int, KeyValuePair<string, string>>();
        private readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private Dictionary<string, string> _strings;

        private Resources()
        {
            Configuration = new Configuration { Locale = Java.Util.Locale.Default };
            DisplayMetrics = new DisplayMetrics();
            AddIds(typeof(Android.Resource), "android:");
            if (ResourceIdManager.ApplicationResource != null)
            {
                AddIds(ResourceIdManager.ApplicationResource, string.Empty);
            }
        }

        /// <summary>The app's resources; every context shares them.</summary>
        public static Resources System { get { return _system ?? (_system = new Resources()); } }

        public Configuration Configuration { get; private set; }
        public DisplayMetrics DisplayMetrics { get; private set; }

        /// <summary>Reads the static int fields of each nested class (Layout, Id, String...) of a Resource class.</summary>
        private void AddIds(Type resource, string prefix)
        {
            foreach (var kind in resource.GetNestedTypes())
            {
                var kindName = kind.Name.ToLowerInvariant();
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    // Android's own names are written in XML as "home", "preference_list_content".
                    var name = prefix.Length == 0 ? field.Name : Regex.Replace(field.Name, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();
                    var id = (int)field.GetValue(null);
                    _names[id] = new KeyValuePair<string, string>(kindName, prefix + name);
                    _ids[kindName + "/" + prefix + name] = id;
                }
            }
        }

        /// <summary>Kind ("layout", "id", "string"...) and name of an id; the name has "android:" for Android's own.</summary>
        public KeyValuePair<string, string> GetName(int id)
        {
            KeyValuePair<string, string> name;
            if (!_names.TryGetValue(id, out name))
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            return name;
        }

        /// <summary>Id of "@+id/name", "@id/name", "@android:id/home", "@string/name"...; 0 when there is none.</summary>
        public int GetIdentifier(string reference)
        {
            var text = reference.TrimStart('@').Replace("+", string.Empty);
            var prefix = string.Empty;
            if (text.StartsWith("android:", StringComparison.Ordinal))
            {
                prefix = "android:";
                text = text.Substring(prefix.Length);
            }
            var slash = text.IndexOf('/');
            return slash < 0 ? 0 : GetIdentifier(text.Substring(slash + 1), text.Substring(0, slash), prefix.Length > 0 ? "android" : null);
        }

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            int id;
            var prefix = defPackage == "android" ? "android:" : string.Empty;
            return _ids.TryGetValue(defType + "/" + prefix + name, out id) ? id : 0;
        }

        public int GetDimensionPixelSize(int id)
        {
            GetName(id);
            // GetName still throws NotFoundException for an unknown id, but any known id gives 0.
            // Android returns the dimension converted to pixels.
            return 0;
        }

        /// <summary>The file of a layout, menu or xml resource; Android's own layouts come from Android.Resource.</summary>
        public XElement GetXml(int id)
        {
            string layout;
            if (Android.Resource.Layout.Files.TryGetValue(id, out layout))
            {
                return XElement.Parse(layout);
            }
            var name = GetName(id);
            var resourceName = "Resources/" + name.Key + "/" + name.Value + ".xml";
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new NotFoundException(resourceName);
                }
                return XDocument.Load(stream).Root;
            }
        }

        public string GetString(int id)
        {
            var name = GetName(id);
            var value = GetText(name.Value);
            if (name.Key != "string" || value == null)
            {
                throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            }
            return value;
        }

        /// <summary>The items of a &lt;string-array&gt; in values/arrays.xml.</summary>
        public string[] GetStringArray(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Resources/values/arrays.xml"))
            {
                var array = stream == null ? null : XDocument.Load(stream).Root.Elements("string-array").FirstOrDefault(a => (string)a.Attribute("name") == name);
                if (array == null)
                {
                    throw new NotFoundException("String array " + name);
                }
                return array.Elements("item").Select(i => ResolveText(i.Value)).ToArray();
            }
        }

        /// <summary>Text of an attribute value: "@string/name" is looked up, any other value is itself.</summary>
        public string ResolveText(string value)
        {
            return value != null && value.StartsWith("@string/", StringComparison.Ordinal) ? GetText(value.Substring("@string/".Length)) : value;
        }

        private string GetText(string name)
        {
            if (_strings == null)
            {
                var strings = new Dictionary<string, string>();
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Resources/values/strings.xml"))
                {
                    if (stream != null)
                    {
                        foreach (var element in XDocument.Load(stream).Root.Elements("string"))
                        {
                            // Only escaped apostrophes and \n are unescaped. Android also handles
                            // other escapes such as \t, \" and \\, as well as quoting and
                            // whitespace collapsing.
                            strings[(string)element.Attribute("name")] = element.Value.Replace("\\'", "'").Replace("\\n", "\n");
                        }
                    }
                }
                _strings = strings;
            }
            string text;
            return _strings.TryGetValue(name, out text) ? text : null;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
