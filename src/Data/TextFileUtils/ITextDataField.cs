/*
 * Links a data structure field to its column index in text data and a list of special answer
 * strings.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Data.TextFileUtils
{
    public interface ITextDataField
    {
        IField Field { get; }
        int ColumnIndex { get; }
        IList<string> SpecialAnswers { get; }
    }
}
