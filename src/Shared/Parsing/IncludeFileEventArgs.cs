/*
 * Carries a requested file name to event handlers. They report back a read result, an error
 * message and the file content through the setters. The result starts as NotRead, so a request no
 * handler answers stays NotRead.
 */
using System;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class IncludeFileEventArgs : EventArgs
    {
        public enum ReadResult { NotRead, Succeeded, Failed };

        private string _fileName;
        private ReadResult _result;
        private string _errorMessage;
        private string _content;

        public IncludeFileEventArgs(string fileName)
        {
            _fileName = fileName;
            _result = ReadResult.NotRead;
            _errorMessage = string.Empty;
            _content = string.Empty;
        }

        public string FileName => _fileName;

        public ReadResult Result
        {
            get => _result;
            set => _result = value;
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                // Null is ignored, so ErrorMessage starts empty and never returns null.
                if (value != null)
                    _errorMessage = value;
            }
        }

        public string Content
        {
            get => _content;
            set
            {
                // The same null guard as ErrorMessage keeps Content non-null; it starts empty.
                if (value != null)
                    _content = value;
            }
        }
    }
}
