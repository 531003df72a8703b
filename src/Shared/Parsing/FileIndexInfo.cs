/*
 * Pairs a file index with the line and column where it begins, and compares positions by line
 * first, then by column.
 */
namespace PritaNor.Blaise.Shared.Parsing
{
    public class FileIndexInfo
    {
        private int _fileIndex;

        public FileIndexInfo(int fileIndex)
        {
            _fileIndex = fileIndex;
        }

        public int FileIndex => _fileIndex;

        public int CharPositionInLine
        {
            get;
            set;
        }

        public int Line
        {
            get;
            set;
        }

        public int CompareTo(int line, int charPositionInLine)
        {
            if (line == this.Line)
                return this.CharPositionInLine - charPositionInLine;
            else
                return this.Line - line;
        }
    }
}
