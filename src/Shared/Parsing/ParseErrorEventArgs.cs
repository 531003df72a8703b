/*
 * Wraps one ParseError for event handlers, holding it as given with no null check.
 */
using System;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class ParseErrorEventArgs : EventArgs
    {
        private ParseError _error;

        public ParseErrorEventArgs(ParseError error)
        {
            _error = error;
        }

        public ParseError Error => _error;
    }
}
