/*
 * Defines the Android application object, which registers Java-to-.NET type mappings for the input
 * filter interface and CharSequence at startup, plus a row model that notifies listeners whenever
 * Data1 is assigned.
 */
using Android.App;
using Android.Runtime;
using Java.Interop;
using Android.Text;
using Android.Graphics;
using System;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    [Application(Label = "Blaise", Icon = "@drawable/blaiseblue", Debuggable = false)]
    public class Application : Android.App.Application
    {
        public Application() { }

        /// <summary>
        /// Handle-based constructor the Xamarin runtime uses when wrapping an existing Java-side
        /// instance.
        /// </summary>
        public Application(System.IntPtr javaRef, JniHandleOwnership o) : base(javaRef, o) { }

        public override void OnCreate()
        {
            base.OnCreate();
            // Any exception from registration is swallowed, so startup continues without the
            // mappings.
            try
            {
                Java.Interop.TypeManager.RegisterType("android.text.IInputFilter", typeof(Android.Text.IInputFilter));
                Java.Interop.TypeManager.RegisterType("java.lang.CharSequence", typeof(Java.Lang.ICharSequence));
            }
            catch (Exception)
            {
            }
        
        }
    }

    public class RowInfo1 : System.ComponentModel.INotifyPropertyChanged
    {
        protected string _data1;
        public string Data1
        {
            get { return _data1; }
            // The notification is raised on every assignment, even when the value is unchanged.
            set { this._data1 = value; RaisePropertyChanged("Data1"); }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string Name)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(Name));
            }
        }


    }
}
