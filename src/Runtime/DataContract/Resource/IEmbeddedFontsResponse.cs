/*
 * Contract for a response exposing a settable dictionary of embedded fonts, which
 * EmbeddedFontsResponse implements.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    public interface IEmbeddedFontsResponse
    {
        Dictionary<string, EmbeddedFontResourceElement> EmbeddedFonts { get; set; }
    }
}
