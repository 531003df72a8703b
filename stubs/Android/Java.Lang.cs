// Stands in for Android (Xamarin.Android's Java.Lang, Java.IO, Java.Util and Java.Interop bindings): plain .NET
// objects in place of Java peers, with only the members the app and its controls call.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every bound type; the handle is a plain number so peers can be told apart.</summary>
    public class Object : IJavaObject, IDisposable
    {
        private static long _lastHandle;
        private readonly IntPtr _handle = new IntPtr(System.Threading.Interlocked.Increment(ref _lastHandle));

        public Object() { }
        /// <summary>
        /// Both arguments are ignored and the object gets a fresh counter number as its handle,
        /// whereas in Xamarin.Android this constructor wraps the given JNI reference as the
        /// object's handle.
        /// </summary>
        public Object(IntPtr javaReference, JniHandleOwnership transfer) { }

        public IntPtr Handle { get { return _handle; } }
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This only sets a flag, whereas Xamarin.Android's Dispose also releases the Java
            // peer's reference.
            IsDisposed = true;
        }

        public static implicit operator Object(bool value) { return new Boxed(value); }
        public static implicit operator Object(int value) { return new Boxed(value); }
        public static implicit operator Object(long value) { return new Boxed(value); }
        public static implicit operator Object(double value) { return new Boxed(value); }
        public static implicit operator Object(string value) { return value == null ? null : new Boxed(value); }

        /// <summary>The .NET value that an implicit conversion wrapped, or the object itself.</summary>
        public virtual object ToObject() { return this; }

        private sealed class Boxed : Object
        {
            private readonly object _value;

            public Boxed(object value) { _value = value; }

            public override object ToObject() { return _value; }
            public override string ToString() { return Convert.ToString(_value); }
            public override bool Equals(object obj) { return obj is Boxed other && Equals(_value, other._value); }
            public override int GetHashCode() { return _value.GetHashCode(); }
        }
    }

    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
    }

    /// <summary>A string as a char sequence.</summary>
    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value) { _value = value ?? string.Empty; }

        public char CharAt(int index) { return _value[index]; }
        public int Length() { return _value.Length; }
        public ICharSequence SubSequenceFormatted(int start, int end) { return new String(_value.Substring(start, end - start)); }
        public override string ToString() { return _value; }
        public IEnumerator<char> GetEnumerator() { return _value.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    /// <summary>Wraps an action as a runnable.</summary>
    public class Runnable : Object, IRunnable
    {
        private readonly Action _action;

        public Runnable(Action handler) { _action = handler; }

        public virtual void Run() { _action?.Invoke(); }
    }

    public sealed class Class : Object
    {
        public Type Type { get; private set; }

        public static Class FromType(Type type) { return new Class { Type = type }; }

        public string Name { get { return Type.FullName; } }
    }

}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        /// <summary>
        /// The path is made absolute at once, whereas java.io.File keeps the path as given and
        /// resolves it only for getAbsolutePath.
        /// </summary>
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public File(File dir, string name) : this(System.IO.Path.Combine(dir.AbsolutePath, name)) { }

        public string AbsolutePath { get; private set; }
        /// <summary>
        /// This gives the absolute path, unlike Java's getPath, which returns the path as it was
        /// passed in.
        /// </summary>
        public string Path { get { return AbsolutePath; } }
        public string Name { get { return System.IO.Path.GetFileName(AbsolutePath); } }

        public bool Exists() { return System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath); }
        /// <summary>
        /// This always returns true and throws on failure, whereas Java's mkdirs returns false when
        /// nothing was created, for example when the directory already exists.
        /// </summary>
        public bool Mkdirs() { System.IO.Directory.CreateDirectory(AbsolutePath); return true; }
        public override string ToString() { return AbsolutePath; }
    }
}

namespace Java.Util
{
    /// <summary>A locale over a .NET culture name ("en", "nl-NL").</summary>
    public class Locale : Java.Lang.Object
    {
        private static Locale _default;

        /// <summary>
        /// "en_US" is split into language and country here, whereas Java's one-argument constructor
        /// takes the whole string as the language.
        /// </summary>
        public Locale(string language)
        {
            var parts = language.Replace('_', '-').Split('-');
            Language = parts[0].ToLowerInvariant();
            Country = parts.Length > 1 ? parts[1].ToUpperInvariant() : string.Empty;
        }

        public Locale(string language, string country)
        {
            Language = language.ToLowerInvariant();
            Country = country.ToUpperInvariant();
        }

        public static Locale English { get { return new Locale("en"); } }

        public static Locale Default
        {
            get { return _default ?? (_default = new Locale(System.Globalization.CultureInfo.CurrentUICulture.Name.Length > 0 ? System.Globalization.CultureInfo.CurrentUICulture.Name : "en")); }
            set { _default = value; }
        }

        public string Language { get; private set; }
        public string Country { get; private set; }

        public static Locale[] GetAvailableLocales()
        {
            var locales = new List<Locale>();
            foreach (var culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures))
            {
                locales.Add(new Locale(culture.Name));
            }
            return locales.ToArray();
        }

        public override string ToString() { return Country.Length > 0 ? Language + "_" + Country : Language; }
        public override bool Equals(object obj) { return obj is Locale other && other.ToString() == ToString(); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
    }
}

namespace Java.Interop
{
    public static class TypeManager
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static void RegisterType(string javaClass, Type managedType) { _types[javaClass] = managedType; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }
}
