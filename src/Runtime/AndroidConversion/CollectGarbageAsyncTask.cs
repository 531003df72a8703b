/*
 * Forces a .NET garbage collection on an AsyncTask worker thread, so System.GC.Collect does not
 * block the UI thread.
 */
using System;
using Android.Content;
using Android.OS;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public class CollectGarbageAsyncTask : AsyncTask
    {
        private Context _context;

        public CollectGarbageAsyncTask(Context context)
        {
            _context = context;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            System.GC.Collect();
            // True is converted implicitly to Java.Lang.Object and handed to OnPostExecute, which
            // does nothing beyond the base call.
            return true;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
        }
    }
}
