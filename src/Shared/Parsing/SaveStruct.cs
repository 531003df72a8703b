/*
 * Holds a character stream with the marker its Mark call returned, plus a file name, so that
 * position can be rewound to later.
 */
using Antlr.Runtime;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class SaveStruct
    {
        public ICharStream input;
        public int marker;
        public string FileName;

        /// <summary>
        /// Calls Mark right away, so constructing the object already places a mark on the stream.
        /// FileName stays null until assigned.
        /// </summary>
        public SaveStruct(ICharStream input)
        {
            this.input = input;
            this.marker = input.Mark();
        }
    }
}
