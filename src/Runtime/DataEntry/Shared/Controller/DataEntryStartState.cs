/*
 * Holds two data carriers used when data entry starts. StartInfo has public fields for the
 * instrument, a culture ID, screen size and a field separator. StartState pairs client features
 * with runtime parameters.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    internal class StartInfo
    {
        public Guid InstrumentId;
        public Dictionary<string, string> RuntimeParameters;
        public string CultureId;
        public int ScreenWidth;
        public int ScreenHeight;        
        public string InstrumentName;
        public char FieldSeparator;
    }
}

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// StartInfo types its parameters as Dictionary, but here they are typed as IDictionary, so any
    /// dictionary implementation can be assigned.
    /// </summary>
    internal class StartState
    {
        public ClientFeatures Features { get; set; }
        public IDictionary<string, string> RuntimeParameters { get; set; }
    }
}
