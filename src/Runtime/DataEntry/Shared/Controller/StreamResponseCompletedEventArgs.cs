/*
 * Event arguments for a completed stream response: the data bytes, an output file name and a
 * success message, all read-only. IsHandled is the only settable member and stays false until a
 * handler sets it.
 */
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class StreamResponseCompletedEventArgs : EventArgs
    {
        private byte[] _streamData;
        private string _outputFileName;
        private string _successMessage;

        /// <summary>
        /// The byte array reference is kept as given rather than copied, so changes made through
        /// StreamData show up in the array the caller passed in.
        /// </summary>
        internal StreamResponseCompletedEventArgs( byte[] streamData, string outputFileName, string successMessage)
        {
            _streamData = streamData;
            _outputFileName = outputFileName;
            _successMessage = successMessage;
        }

        public byte[] StreamData
        {
            get { return _streamData; }
        }

        public string OutputFileName
        {
            get { return _outputFileName; }
        }

        public string SuccessMessage
        {
            get { return _successMessage; }
        }

        public bool IsHandled
        {
            get; set;
        }
    }
}
