/*
 * Carries a single message string as event data; it is set once at construction and only read
 * afterwards.
 */
using System;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    public class DisplayMessageEventArgs : EventArgs
    {
        private readonly string _message;

        public DisplayMessageEventArgs(string message)
        {
            _message = message;
        }

        public string Message
        {
            get { return _message; }
        }
    }
}
