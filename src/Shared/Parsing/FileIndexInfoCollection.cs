/*
 * Maps a line and column back to a file index. It scans entries, expected in ascending position
 * order, for the last entry starting at or before that position. Results below a minimum file
 * index are skipped, and -1 means no match.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class FileIndexInfoCollection : List<FileIndexInfo>
    {
        public int FindFileIndex(int line, int charPositionInLine)
        {
            return this.FindFileIndex(line, charPositionInLine, 0);
        }

        public int FindFileIndex(int line, int charPositionInLine, int startFileIndex)
        {
            int index = -1;

            if (this.Count > 0)
            {
                int state = 1;
                for (int i = 0; i < this.Count; i++)
                {
                    int test = this[i].CompareTo(line, charPositionInLine);
                    if ((state <= 0) && (test > 0))
                    {
                        index = this[i - 1].FileIndex;
                        if (index >= startFileIndex)
                            return index;
                    }
                    state = test;
                }

                if (state <= 0)
                {
                    index = this[this.Count - 1].FileIndex;
                    if (index >= startFileIndex)
                        return index;
                }
            }

            return -1;
        }
    }
}
