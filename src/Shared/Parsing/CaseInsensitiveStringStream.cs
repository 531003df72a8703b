/*
 * Lowers each character with the invariant culture as lookahead reads it, so an ANTLR lexer built
 * on this stream matches letters in any case. The character data itself is left unchanged. LT
 * defers to the base class.
 */
using System;

using Antlr.Runtime;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class CaseInsensitiveStringStream : ANTLRStringStream
    {
        public CaseInsensitiveStringStream(char[] data, int numberOfActualCharsInArray) : base(data, numberOfActualCharsInArray) { }
        public CaseInsensitiveStringStream() : base() { }
        public CaseInsensitiveStringStream(string input) : base(input) { }

        /// <summary>
        /// LA(1) reads data[p]. A negative i is raised by one, so LA(-1) reads data[p-1]. Any index
        /// at or past n gives EndOfFile. For example, p=3 and i=2 read data[4], returned lowered.
        /// </summary>
        public override int LA(int i)
        {
            if (i == 0)
                return 0; // undefined
            if (i < 0)
                i++; // e.g., translate LA(-1) to use offset 0

            if ((p + i - 1) >= n)
                return CharStreamConstants.EndOfFile;
            return char.ToLowerInvariant(data[p + i - 1]);
        }

        public override int LT(int i)
        {
            return base.LT(i);
        }
    }
}
