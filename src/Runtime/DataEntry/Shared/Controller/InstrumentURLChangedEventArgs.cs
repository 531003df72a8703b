/*
 * Event arguments that carry an instrument URL together with a WebDataEntryClient value, both
 * read-only. The using static import lets WebDataEntryClient, which is nested in
 * Constants.WebDataEntryClients, be named without that prefix.
 */
using static PritaNor.Blaise.Constants.WebDataEntryClients;
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class InstrumentURLChangedEventArgs : EventArgs
    {
        private string _instrumentURL;
        private WebDataEntryClient _dataEntryClient;

        internal InstrumentURLChangedEventArgs(string instrumentURL, WebDataEntryClient webDataEntryClient)
        {
            _instrumentURL = instrumentURL;
            _dataEntryClient = webDataEntryClient;
        }

        public string InstrumentURL
        {
            get { return _instrumentURL; }
        }

        public WebDataEntryClient WebDataEntryClient
        {
            get { return _dataEntryClient; }
        }
    }
}
