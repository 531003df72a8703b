/*
 * Progress event data: a message, an optional progress value, an exception, a display kind and an
 * untyped alert view object.
 */
using System;

namespace PritaNor.Blaise.Shared.App
{
    public class ProgressMessageEventArgs : EventArgs
    {
        public string Message { get; set; }

        public int? Progress { get; set; }

        public Exception Exception { get; set; }

        public object AlertView { get; set; }

        public MessageDisplayKind DisplayKind { get; set; }
    }
}
