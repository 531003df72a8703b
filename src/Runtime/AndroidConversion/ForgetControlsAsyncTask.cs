/*
 * Runs the controller's Cleanup on an AsyncTask worker thread; the constructor's controller must
 * be non-null, since DoInBackground calls it without a check.
 */
using System;
using Android.Content;
using Android.OS;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public class ForgetControlsAsyncTask : AsyncTask
    {
        private Context _context;
        private DepControllerAndroid _controller;

        public ForgetControlsAsyncTask(Context context, DepControllerAndroid controller)
        {
            _context = context;
            _controller = controller;
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Cleanup runs off the UI thread, so whatever it touches must tolerate background
            // access; true then reaches OnPostExecute.
            _controller.Cleanup();
            return true;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {           
            base.OnPostExecute(result);
        }
    }
}
