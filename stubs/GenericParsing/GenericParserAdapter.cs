// Stand-in for GenericParsing's GenericParserAdapter (not served by any registry), in the form the
// text file accessor (Data.Provider) uses it: it reads a delimited or fixed-width text data file into a
// DataTable with the FormID (the record's line number) and one column per data field of the
// record, pages through it (StartIndex, Limit), counts and searches records. Only the members
// the accessor calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.TextFileUtils
{
    public class GenericParser
    {
        public enum ParserState
        {
            Ready,
            Parsing,
            Finished
        }
    }

    public class GenericParserAdapter
    {
        private readonly string _dataFile;
        private char _textQualifier = '"';
        private IDataRecord _dataRecord;
        private List<ITextDataField> _dataFields = new List<ITextDataField>();

        public GenericParserAdapter(string dataFile)
        {
            _dataFile = dataFile;
            RowDelimiter = Environment.NewLine.ToCharArray();
            ColumnDelimiter = new char[] { ',' };
            Encoding = Encoding.UTF8;
            Limit = -1;
            StartIndex = -1;
            State = GenericParser.ParserState.Ready;
        }

        public char[] RowDelimiter { get; set; }
        public char EofCharacter { get; set; }
        public Action<Exception, ErrorFieldInfo> ImportExceptionHandler { get; set; }
        public bool Blaise4Compatible { get; set; }
        public string OffRouteChar { get; set; }
        public string UnprocessedChar { get; set; }
        public string RefusalChar { get; set; }
        public string DontKnowChar { get; set; }
        public char[] ColumnDelimiter { get; set; }
        public bool FirstRowHasHeader { get; set; }
        public char DecimalSymbol { get; set; }
        public string DateFormat { get; set; }
        public string TimeFormat { get; set; }
        public string DateDelimiter { get; set; }
        public string TimeDelimiter { get; set; }
        public bool FixedWidth { get; set; }
        public int[] ColumnWidths { get; set; }
        public Encoding Encoding { get; set; }
        public bool IncludeFileLineNumber { get; set; }
        public int Limit { get; set; }
        public int StartIndex { get; set; }
        public GenericParser.ParserState State { get; private set; }

        /// <summary>
        /// True when the last read reached the end of the file.
        /// </summary>
        public bool LastRecord { get { return State == GenericParser.ParserState.Finished; } }

        /// <summary>
        /// The record whose data fields are the file's columns, in field order.
        /// </summary>
        public IDataRecord DataRecord
        {
            get { return _dataRecord; }
            set
            {
                _dataRecord = value;
                _dataFields = new List<ITextDataField>();
                if (value != null)
                {
                    foreach (IDataField field in value.Fields.GetDataFields())
                    {
                        _dataFields.Add(new TextDataField(field, _dataFields.Count));
                    }
                }
            }
        }

        public IEnumerable<ITextDataField> DataFields { get { return _dataFields; } }

        public int RecordCount { get { return ReadRecords().Count; } }

        public void SetTextQualifier(string qualifier)
        {
            _textQualifier = string.IsNullOrEmpty(qualifier) ? '\0' : qualifier[0];
        }

        public void Close()
        {
            State = GenericParser.ParserState.Ready;
        }

        /// <summary>
        /// The records from StartIndex (a 1-based line number; -1 for the first) on, at most Limit
        /// of them (-1 for all).
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable table = CreateTable();
            List<string> records = ReadRecords();
            int first = StartIndex > 0 ? StartIndex : 1;
            int index;
            for (index = first; index <= records.Count && (Limit < 0 || table.Rows.Count < Limit); index++)
            {
                AddRow(table, index, records[index - 1]);
            }
            State = index > records.Count ? GenericParser.ParserState.Finished : GenericParser.ParserState.Parsing;
            return table;
        }

        /// <summary>
        /// The first record from startIndex on whose fields equal the values (without
        /// regard to case); nextIndex is the line after it, for the next search.
        /// </summary>
        public DataTable SearchRecord(List<string> fieldNames, List<string> values, int startIndex, out int nextIndex)
        {
            DataTable table = CreateTable();
            List<string> records = ReadRecords();
            nextIndex = records.Count + 1;
            for (int index = Math.Max(startIndex, 1); index <= records.Count; index++)
            {
                DataRow row = AddRow(table, index, records[index - 1]);
                bool matches = true;
                for (int i = 0; i < fieldNames.Count && matches; i++)
                {
                    matches = string.Equals(System.Convert.ToString(row[fieldNames[i]]), values[i], StringComparison.OrdinalIgnoreCase);
                }
                if (matches)
                {
                    nextIndex = index + 1;
                    return table;
                }
                table.Rows.Remove(row);
            }
            State = GenericParser.ParserState.Finished;
            return table;
        }

        private DataTable CreateTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FormID", typeof(int));
            foreach (ITextDataField field in _dataFields)
            {
                table.Columns.Add(((IDataField)field.Field).FullName, typeof(string));
            }
            return table;
        }

        private DataRow AddRow(DataTable table, int lineNumber, string record)
        {
            DataRow row = table.NewRow();
            row[0] = lineNumber;
            List<string> values = SplitRecord(record);
            for (int i = 0; i < values.Count && i < _dataFields.Count; i++)
            {
                string value = values[i].Trim();
                row[i + 1] = value.Length == 0 ? (object)DBNull.Value : value;
            }
            table.Rows.Add(row);
            return row;
        }

        private List<string> ReadRecords()
        {
            List<string> records = new List<string>();
            if (!File.Exists(_dataFile))
            {
                return records;
            }
            string text = File.ReadAllText(_dataFile, Encoding);
            int eof = EofCharacter != '\0' ? text.IndexOf(EofCharacter) : -1;
            if (eof >= 0)
            {
                text = text.Substring(0, eof);
            }
            string[] lines = text.Split(new string[] { new string(RowDelimiter), "\r\n", "\n" }, StringSplitOptions.None);
            for (int i = FirstRowHasHeader ? 1 : 0; i < lines.Length; i++)
            {
                if (lines[i].Length > 0)
                {
                    records.Add(lines[i]);
                }
            }
            return records;
        }

        private List<string> SplitRecord(string record)
        {
            List<string> values = new List<string>();
            if (FixedWidth && ColumnWidths != null)
            {
                int start = 0;
                foreach (int width in ColumnWidths)
                {
                    values.Add(start < record.Length ? record.Substring(start, Math.Min(width, record.Length - start)) : string.Empty);
                    start += width;
                }
                return values;
            }
            StringBuilder value = new StringBuilder();
            bool quoted = false;
            foreach (char c in record)
            {
                if (c == _textQualifier && _textQualifier != '\0')
                {
                    quoted = !quoted;
                }
                else if (!quoted && Array.IndexOf(ColumnDelimiter, c) >= 0)
                {
                    values.Add(value.ToString());
                    value.Clear();
                }
                else
                {
                    value.Append(c);
                }
            }
            values.Add(value.ToString());
            return values;
        }
    }
}
