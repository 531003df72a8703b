/*
 * Event data holding an exception and an optional numeric error code; ErrorCode stays null unless
 * the two-argument constructor is used.
 */
using System;


namespace PritaNor.Blaise.Shared.App
{
    public class ErrorEventsArgs : EventArgs
    {
        public int? ErrorCode;
        public Exception Exception;

        public ErrorEventsArgs()
        {
        }

        public ErrorEventsArgs(int errorCode, Exception ex)
            : this()
        {
            ErrorCode = errorCode;
            Exception = ex;
        }

        public ErrorEventsArgs(Exception ex)
            : this()
        {
            Exception = ex;
        }
    }
}
