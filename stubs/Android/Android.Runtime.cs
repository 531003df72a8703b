// Stands in for Android (Xamarin.Android's Android.Runtime): the designer-id update, the binding attributes and the
// peer interface that the app, its controls and the Resource.Designer.cs files use.
using System;
using System.Linq;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    /// <summary>
    /// Names the Resource class of an assembly; the one with IsApplication set is the app's, which holds every id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }

        public string FullName { get; private set; }
        public bool IsApplication { get; set; }
    }

    /// <summary>
    /// On a device this copies the app's final ids into each library's Resource class. Here every part is built
    /// into one assembly and the app's Resource class keeps the ids the libraries already give, so there is
    /// nothing to copy. ApplicationResource names the app's Resource class for the resource lookups.
    /// </summary>
    public static class ResourceIdManager
    {
        private static Type _applicationResource;

        public static void UpdateIdValues()
        {
        }

        /// <summary>The Resource class that an assembly marks with ResourceDesigner(IsApplication = true).</summary>
        public static Type ApplicationResource
        {
            get
            {
                if (_applicationResource == null)
                {
                    // The stand-in is built into the app's own assembly.
                    var assembly = typeof(ResourceIdManager).Assembly;
                    var designer = assembly.GetCustomAttributes(typeof(ResourceDesignerAttribute), false)
                        .Cast<ResourceDesignerAttribute>().FirstOrDefault(a => a.IsApplication);
                    if (designer != null)
                    {
                        _applicationResource = assembly.GetType(designer.FullName);
                    }
                }
                return _applicationResource;
            }
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>Unhandled exceptions of the app go to UnhandledExceptionRaiser; the launcher calls Raise.</summary>
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>True when a handler took the exception.</summary>
        public static bool Raise(Exception exception)
        {
            var e = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, e);
            return e.Handled;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }

        public string Name { get; private set; }
        public string Signature { get; set; }
        public string Connector { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
