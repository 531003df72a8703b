/*
 * Shows Android toast messages, keeping at most one toast from this instance alive: each Display
 * cancels the previous toast before creating and showing a new one, and Cancel dismisses it.
 */
using Android.Content;
using Android.Widget;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public class ActiveToast
    {
        private Context _context;
        private Toast _toast;

        public ActiveToast()
        {
            // The application context lets toasts be made without holding an activity.
            _context = Android.App.Application.Context;
        }

        public void Display(string text, ToastLength toastLength = ToastLength.Short)
        {
            if (_toast != null)
            {
                _toast.Cancel();
                _toast = null;
            }

            _toast = Toast.MakeText(_context, text, toastLength);
            _toast.Show();
        }

        public void Display(string format, ToastLength toastLength = ToastLength.Short, params object[] pars)
        {
            // Formats with string.Format, so placeholders in format must match pars.
            Display(string.Format(format, pars), toastLength);
        }

        internal void Cancel()
        {
            if (_toast != null)
            {
                _toast.Cancel();
                // Clearing the field makes repeated Cancel calls do nothing.
                _toast = null;
            }
        }

    }
}
