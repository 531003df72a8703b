/*
 * An ANTLR CommonToken that also carries a file name, which ParseError and
 * ValidationMessageEventArgs read for their FileName.
 */
using System;

using Antlr.Runtime;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class FileNameToken : CommonToken
    {
        /// <summary>
        /// Stays empty unless assigned; ParseError then falls back to its own file name.
        /// </summary>
        public string FileName = string.Empty;

        public FileNameToken(int type) : base(type)
        {
        }

        public FileNameToken(int type, String text) : base(type, text)
        {
        }

        public FileNameToken(ICharStream input, int type, int channel, int start, int stop) : base(input, type, channel, start, stop)
        {
        }
    }
}
