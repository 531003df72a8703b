/*
 * Reads a delimited or fixed-width text data file through a GenericParserAdapter and serves query
 * results from it. The constructor configures the parser from the connection string: it samples
 * the file for its line-ending style, then applies separators, the text qualifier, special-answer
 * characters, date and time formats, encoding and column widths. FillData then works in one of two
 * ways. It can answer from an in-memory dataset that CreateBlaiseDataSet loads and stores on the
 * connection, filtering, sorting and paging a DataView. Or it can read rows straight from the
 * parser by start index and limit. While a WHERE clause is processed, the overrides collect the
 * field names and parameter values of equality comparisons into two paired lists, and FillData
 * uses them to search the file when the two lists line up.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.IO;

using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.TextFileUtils;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Expression = PritaNor.Blaise.Data.SQLParser.Expression;
using FunctionTypeEnum = PritaNor.Blaise.Data.Shared.FunctionTypeEnum;
using Convert = System.Convert;
using StringValue = PritaNor.Blaise.Data.SQLParser.StringValue;
using IntegerValue = PritaNor.Blaise.Data.SQLParser.IntegerValue;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// All file access goes through one parser adapter. The adapter is created only in the
    /// constructor and only when no in-memory dataset exists on the connection yet. LastRecord
    /// exposes the parser's end-of-data flag for IHasLastRecord.
    /// </summary>
    internal class TextFileAccessor : DataAccessor, IHasLastRecord
    {
        /// <summary>
        /// Stays null when the connection already holds an in-memory dataset, has no data
        /// interface, or the file is null or missing. Each member below checks it before use.
        /// </summary>
        private GenericParserAdapter _genericParserAdapter = null;

        /// <summary>
        /// Set for each single expression in ProcessSingleExpression. It is true only while the
        /// condition operator is "=", so only equality comparisons feed the search lists.
        /// </summary>
        private bool _collectSearchArguments;
        /// <summary>
        /// Filled in the order the WHERE clause is walked, paired by position with _searchValues.
        /// UseSearchData requires the two lists to have the same non-zero count.
        /// </summary>
        private List<string> _searchFieldNames;
        /// <summary>
        /// Parameter values of equality comparisons, with single quotes trimmed by AddSearchValue.
        /// Literal strings and numbers are never added here.
        /// </summary>
        private List<string> _searchValues;
        /// <summary>
        /// The search position passed to SearchRecord. It is replaced by the index that
        /// SearchRecord hands back through its out parameter, so the next search call starts from
        /// there.
        /// </summary>
        private int _searchStartIndex;

        /// <summary>
        /// Number of characters read from the start of the file when guessing the line-ending
        /// style.
        /// </summary>
        private const int BUFFER_SIZE = 8192;

        #region constructor

        internal TextFileAccessor(BlaiseConnection connection, string dataFile)
            : base(connection)
        {
            // When another accessor has already put a dataset on the connection, no parser is
            // built and queries are answered from that dataset.
            if ((_blaiseConnection.InMemoryDataSet == null) &&
                (connection.DataInterface != null))
            {
                // Every parser setting below is read from this builder, which is parsed from the
                // data interface's connection string.
                BlaiseConnectionStringBuilder csb = new BlaiseConnectionStringBuilder(((DataInterfaceBase)connection.DataInterface).ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD()));

                // A null or missing file leaves the parser null. Later members then skip their
                // parser work, and GetRecordCount returns -1.
                if (dataFile != null && File.Exists(dataFile))
                {
                    // The style is sampled before the parser is set up. Unknown keeps the CRLF
                    // default assigned just below.
                    EndOfLineStyle endOfLineStyle = DetermineEndOfLineStyle(dataFile);

                    // setup parser..
                    this._genericParserAdapter = new GenericParserAdapter(dataFile);

                    // set default style
                    string rowDelimiter = "\r\n";

                    // but first try determining eol style of file
                    if (endOfLineStyle == EndOfLineStyle.LF)
                    {
                        rowDelimiter = "\n";
                    }
                    else if (endOfLineStyle == EndOfLineStyle.CR)
                    {
                        rowDelimiter = "\r";
                    }

                    // The delimiter is a character array, so CRLF becomes a two-character row
                    // delimiter.
                    _genericParserAdapter.RowDelimiter = rowDelimiter.ToCharArray();
                    // Character code 26 is set as the parser's end-of-file character.
                    _genericParserAdapter.EofCharacter = Convert.ToChar(26);

                    // Import errors raised while parsing are passed to the connection's handler.
                    _genericParserAdapter.ImportExceptionHandler = connection.ImportExceptionHandler;

                    _genericParserAdapter.Blaise4Compatible = csb.Blaise4CompatibleText;

                    // The characters for off-route, unprocessed, refusal and don't-know answers
                    // are handed to the parser exactly as given in the connection string.
                    _genericParserAdapter.OffRouteChar = csb.OffRouteChar;
                    _genericParserAdapter.UnprocessedChar = csb.UnprocessedChar;
                    _genericParserAdapter.RefusalChar = csb.RefusalChar;
                    _genericParserAdapter.DontKnowChar = csb.DontKnowChar;

                    // Assigned before SetColumnWidths is called, because that method reads the
                    // parser's DataFields when it derives widths.
                    _genericParserAdapter.DataRecord = connection.DataInterface.DataRecord;

                    #region csb
                    // An empty separator keeps the parser's own column delimiter.
                    if (!string.IsNullOrEmpty(csb.Separator))
                    {
                        _genericParserAdapter.ColumnDelimiter = csb.Separator.ToCharArray();
                    }

                    _genericParserAdapter.SetTextQualifier(csb.StringDelimiter);
                    _genericParserAdapter.FirstRowHasHeader = csb.Header;

                    // Only the first character of DecimalSymbol is used. An empty setting raises
                    // IndexOutOfRangeException here.
                    _genericParserAdapter.DecimalSymbol = csb.DecimalSymbol[0];

                    // Empty date or time formats keep the parser's defaults, while the delimiters
                    // below are always assigned.
                    if (!string.IsNullOrEmpty(csb.DateFormat))
                    {
                        _genericParserAdapter.DateFormat = csb.DateFormat;
                    }

                    if (!string.IsNullOrEmpty(csb.TimeFormat))
                    {
                        _genericParserAdapter.TimeFormat = csb.TimeFormat;
                    }

                    _genericParserAdapter.DateDelimiter = csb.DateDelimiter;
                    _genericParserAdapter.TimeDelimiter = csb.TimeDelimiter;

                    #endregion

                    SetEncoding(csb);

                    SetColumnWidths(csb);

                    // With InMemory the whole file is loaded now into the connection's dataset.
                    // Later queries then filter and sort a DataTable instead of reading the file
                    // again.
                    if (csb.InMemory)
                    {
                        CreateBlaiseDataSet(csb.AccessMode);
                    }
                }
            }
        }

        #endregion

        #region Textfile encoding

        /// <summary>
        /// Acts only for the FixedColumnWidths format. An explicit ColumnWidths setting takes
        /// precedence. Otherwise one width is derived per eligible data field, in the order the
        /// parser lists its fields.
        /// </summary>
        private void SetColumnWidths(BlaiseConnectionStringBuilder csb)
        {
            // Set fixed width properties
            if (csb.TextFileFormat == TextFileFormat.FixedColumnWidths)
            {
                _genericParserAdapter.FixedWidth = true;
                if (!string.IsNullOrWhiteSpace(csb.ColumnWidths))
                {
                    // Commas, dashes and spaces all separate widths, so "3,5 2" gives {3,5,2}.
                    // Empty entries from consecutive separators are skipped, and a width that is
                    // not a number raises an error.
                    string[] fw = csb.ColumnWidths.Split(new char[] { ',', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        // int.Parse rejects a non-numeric entry, which is rethrown below with the
                        // whole setting in the message. A number too large for int raises
                        // OverflowException, which this catch does not handle.
                        int[] fixedWidth = fw.Select(x => int.Parse(x)).ToArray();
                        _genericParserAdapter.ColumnWidths = fixedWidth;
                    }
                    catch (FormatException ex)
                    {
                        throw new FormatException("ColumnWidths must be a list of numbers: " + csb.ColumnWidths, ex);
                    }
                }
                else // derive fixedwidth from Blaise field size 
                {
                    List<int> colWidths = new List<int>();

                    int fieldstart = 0;
                    // Fields that are not IDataField, and open fields, get no width. The resulting
                    // array can therefore be shorter than DataFields.
                    foreach (ITextDataField fld in this._genericParserAdapter.DataFields)
                    {
                        if (fld.Field is IDataField &&
                            !TextFileUtils.TextFileUtils.IsOpenField(fld.Field as IDataField))
                        {
                            // Width of |Q field should not apply for generating txt file
                            // (When we are generating .txt, we should use Size of actual data not size of the Blaise field)
                            //
                            colWidths.Add(TextFileUtils.TextFileUtils.GetFixedColumnWidth(fld.Field as IDataField,
                                csb.Blaise4CompatibleText, string.Empty));
                            fieldstart += colWidths[colWidths.Count - 1];
                        }
                    }
                    _genericParserAdapter.ColumnWidths = colWidths.ToArray();
                }
            }
        }

        /// <summary>
        /// Unix, MacOs and Windows are aliases sharing the values of LF, CR and CRLF, so each alias
        /// compares equal to its base member.
        /// </summary>
        private enum EndOfLineStyle
        {
            Unknown  = 0
            ,CR       = 1
            ,LF       = 2
            ,CRLF     = 3

            ,Unix    = LF
            ,MacOs   = CR
            ,Windows = CRLF
        }
 
        /// <summary>
        /// Reads at most BUFFER_SIZE characters through File.OpenText and counts CRLF pairs, lone
        /// CRs and lone LFs. The style with the strictly highest count is returned. An empty file,
        /// a file without line breaks, or a tie for the highest count gives Unknown.
        /// </summary>
        private EndOfLineStyle DetermineEndOfLineStyle(string pathToFile)
        {
            int count = 0;
            // buffer to read data
            char[] buffer = new char[BUFFER_SIZE];

            // read a number of lines from the passed in file path
            using (StreamReader reader = File.OpenText(pathToFile))
            {
                count = reader.ReadBlock(buffer, 0, buffer.Length);
            }

            int crlfCount = 0;	// windows text files
            int crCount = 0;	// old Mac text files
            int lfCount = 0;	// unix/linux text files

            int i = 0;
            while (i < count)
            {
                // The pair test needs the next character inside the buffer. A CR that is the last
                // character read therefore counts as a lone CR, even if an LF follows beyond the
                // sample.
                if (buffer[i] == '\r' &&
                    i < (count - 1) &&
                    buffer[i + 1] == '\n')
                {
                    crlfCount++;
                    // skip over the next LF
                    i = i + 2;
                }
                else if (buffer[i] == '\r')
                {
                    crCount++;
                    // skip this character
                    i = i + 1;
                }
                else if (buffer[i] == '\n')
                {
                    lfCount++;
                    // skip this character
                    i = i + 1;
                }
                else // none of the above skip..
                {
                    i = i + 1;
                }
            }

            EndOfLineStyle eol;
            // Example: 3 CRLF and 1 LF give CRLF. 2 LF and 2 CR tie, so the result is Unknown.
            if (crlfCount > crCount && crlfCount > lfCount)
            {
                eol = EndOfLineStyle.CRLF;
            }
            else if (lfCount > crlfCount && lfCount > crCount)
            {
                eol = EndOfLineStyle.LF;
            }
            else if (crCount > crlfCount && crCount > lfCount)
            {
                eol = EndOfLineStyle.CR;
            }
            else
            {
                eol = EndOfLineStyle.Unknown;
            }

            return eol;
        }

        /// <summary>
        /// Determines text file encoding via the |M Metafile setting that is passed in the connectionstringbuilder
        /// </summary>
        /// <param name="connectionStringBuilder"></param>
        private void SetEncoding(BlaiseConnectionStringBuilder connectionStringBuilder)
        {
            // Nothing changes when either the parser or the builder is null.
            if ((this._genericParserAdapter != null) &&
                (connectionStringBuilder != null))
            {
                string txtFileEncoding = connectionStringBuilder.TextFileEncoding;
                // can be null but we do not want to break/do weirs stuff...

                if (!System.String.IsNullOrEmpty(txtFileEncoding) &&
                    !System.StringComparer.OrdinalIgnoreCase.Equals(txtFileEncoding, "none")) // Blaise 4...
                {
                    int encodingCodePage;
                    Encoding encoding = null;

                    // encoding is passed in as code page
                    if (int.TryParse(txtFileEncoding, out encodingCodePage))
                    {
                        encoding = Encoding.GetEncoding(encodingCodePage);
                    }
                    else
                    {
                        encoding = Encoding.GetEncoding(txtFileEncoding);
                    }

                    if (encoding != null)
                    {
                        this._genericParserAdapter.Encoding = encoding;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads every record of the file into one DataTable and stores it on the connection as the
        /// in-memory dataset. It does nothing when the connection already has a dataset or there is
        /// no parser. The parser's paging settings are saved, cleared for the full read, then
        /// restored.
        /// </summary>
        protected void CreateBlaiseDataSet(AccessModeEnum accessMode)
        {
            DataTable blaiseDataTable = null;

            try
            {
                if ((_blaiseConnection.InMemoryDataSet == null) &&
                    (_genericParserAdapter != null))
                {
                    // create datatable and add to dataset..
                    IDataSet idataset = null;

                    // Exclusive access mode gets an ExclusiveDataSet. Every other mode gets a
                    // SharedDataSet.
                    if (accessMode == AccessModeEnum.Exclusive)
                    {
                        idataset = new ExclusiveDataSet(_blaiseConnection.DataInterface, false);
                    }
                    else
                    {
                        idataset = new SharedDataSet(_blaiseConnection.DataInterface, false);
                    }

                    // File line numbers are switched on for the full load and stay on afterwards.
                    _genericParserAdapter.IncludeFileLineNumber = true;
                    int limit = _genericParserAdapter.Limit;
                    int startIndex = _genericParserAdapter.StartIndex;

                    // The parser is closed before the unlimited read and again after it, so the
                    // full load is bracketed by two Close calls.
                    _genericParserAdapter.Close();

                    // A value of -1 is the same unlimited, from-the-start setting that FillData
                    // tests with limit > -1. The saved values are put back right after the read,
                    // so later direct file reads page as before.
                    _genericParserAdapter.Limit = -1;
                    _genericParserAdapter.StartIndex = -1;
                    blaiseDataTable = _genericParserAdapter.GetDataTable();

                    _genericParserAdapter.Limit = limit;
                    _genericParserAdapter.StartIndex = startIndex;

                    // The table takes the name of the data interface's first FormInfo table.
                    blaiseDataTable.TableName = idataset.DataInterface.GetFirstTableByType(Interface.Table.TableTypeEnum.FormInfo).Name;

                    (idataset as ExclusiveDataSet).DataSet.Tables.Add(blaiseDataTable);
                    // Once stored, the dataset sends FillData and GetRecordCount to it, and
                    // constructors of later accessors on this connection skip parser setup.
                    _blaiseConnection.InMemoryDataSet = idataset;

                    _genericParserAdapter.Close();
                }
            }
            finally
            {
                // Whether the load succeeds or throws, the inherited wait fields are reset: no
                // form ID or limit (-1), ReadNext order, no sort or filter, and nothing waiting
                // for execution.
                this._waitFormID = -1;
                this._waitLimit = -1;
                this._waitReadOrder = ReadOrderEnum.ReadNext;
                this._waitSortOrder = null;
                this._waitRowFilter = null;
                this._waitingForExecution = false;
            }
        }

        /// <summary>
        /// Returns the dictionary stored under the table's "AnswerInfoList" extended property. It
        /// returns null when the table is null, the property is missing, or the stored value is of
        /// another type.
        /// </summary>
        private Dictionary<string, AnswerInfo> GetAnswerInfoList(DataTable table)
        {
            Dictionary<string, AnswerInfo> list = null;
            if ((table != null) &&
                (table.ExtendedProperties.Contains("AnswerInfoList")))
            {
                list = table.ExtendedProperties["AnswerInfoList"] as Dictionary<string, AnswerInfo>;
            }

            return list;
        }

        /// <summary>
        /// For example, "A = ? AND B = ?" gives two names and two values, so searching is used. "A
        /// = 'x'" adds a name but no value, because literals are not collected, so the counts
        /// differ and searching is off.
        /// </summary>
        private bool UseSearchData
        {
            get
            {
                return (this._searchFieldNames != null) && (this._searchValues != null) &&
                    this._searchFieldNames.Count == this._searchValues.Count &&
                    this._searchValues.Count > 0;
            }
        }

        /// <summary>
        /// Takes one of three paths. getCount puts a single count into a one-row result. An
        /// existing in-memory dataset is filtered, sorted and paged by formID and limit. Otherwise
        /// rows come from the file: by equality search, by a sequential page using start index and
        /// limit, or, with InMemory on and a filter or non-FormID sort, by a fresh full load.
        /// </summary>
        protected override void FillData(Resultset resultset, int limit, int formID, string rowFilter,
            string sortOrder, SchemaTable schemaTable, bool getCount, IDataRecord dataRecord, ReadOrderEnum readOrder = ReadOrderEnum.ReadNext)
        {
            DataView dataView = null;

            try
            {
                if (getCount)
                {
                    // A count result is always one row wide and one row tall, whatever the source.
                    resultset.Data = new object[1, resultset.Meta.Length];

                    if (_blaiseConnection.InMemoryDataSet != null)
                    {
                        DataTable dataTable = (_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet.Tables[0];

                        // A row filter is counted through a DataView. Without a filter, the count
                        // is the table's row count.
                        if (!string.IsNullOrEmpty(rowFilter))
                        {
                            dataView = new DataView(dataTable, rowFilter.ToString(), sortOrder.ToString(), DataViewRowState.CurrentRows);
                            AddCount2Resultset(resultset, dataView.Count);
                        }
                        else
                        {
                            if (dataTable != null)
                            {
                                AddCount2Resultset(resultset, dataTable.Rows.Count);
                            }
                            else
                            {
                                if (this._genericParserAdapter != null)
                                {
                                    // Reached only when the dataset's first table is null. The
                                    // parser's RecordCount is used instead.
                                    AddCount2Resultset(resultset, this._genericParserAdapter.RecordCount);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (this._genericParserAdapter != null)
                        {
                            AddCount2Resultset(resultset, this._genericParserAdapter.RecordCount);
                        }
                    }
                }
                else
                {
                    DataTable dataTable = null;
                    if (_blaiseConnection.InMemoryDataSet != null)
                    {
                        if ((_blaiseConnection.InMemoryDataSet != null) &&
                            ((_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet.Tables.Count > 0))
                        {
                            dataTable = (_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet.Tables[0];
                        }

                        // An in-memory dataset with no tables ends here with
                        // ArgumentNullException.
                        if (dataTable == null)
                        {
                            throw new ArgumentNullException("DataTable has not been assigned or retrieved");
                        }

                        // An empty table gives a zero-row result. The early return still disposes
                        // nothing, since no view exists yet.
                        if (dataTable.Rows.Count == 0)
                        {
                            resultset.Data = new object[0, resultset.Meta.Length];
                            return;
                        }

                        dataView = new DataView(dataTable, rowFilter.ToString(), sortOrder.ToString(), DataViewRowState.CurrentRows);
                        // Uses limit when it is set and below the view size, otherwise the view
                        // size. For example, limit 10 over 4 rows gives 4.
                        int recordCount = (limit > -1) && (limit < dataView.Count) ? limit : dataView.Count;
                        int noRecords2GetCount = recordCount;

                        // formID is 1-based, so fewer rows remain from it onward than recordCount.
                        // For example, 20 rows, formID 15 and limit 10 give 20 - 15 + 1 = 6 rows,
                        // positions 15 to 20.
                        if ((formID > -1) && (dataView.Count - formID) < recordCount)
                        {
                            noRecords2GetCount = dataView.Count - formID + 1;
                        }

                        resultset.Data = new object[noRecords2GetCount, resultset.Meta.Length];

                        if (dataView.Count > 0)
                        {
                            int i = 0;
                            int rowIndex = 0;

                            foreach (DataRowView rowView in dataView)
                            {
                                // Rows are skipped until their 1-based position reaches formID. A
                                // formID of 0 or -1 starts at the first row.
                                if ((rowIndex + 1) >= formID)
                                {
                                    AddRecord2Resultset(resultset, rowView.Row, i);

                                    i++;
                                    // Stops after limit rows have been copied. Limit -1 copies
                                    // every remaining row.
                                    if ((i >= limit) && (limit > -1))
                                    {
                                        break;
                                    }
                                }

                                rowIndex++;
                            }
                        }
                    }
                    else //In file access
                    {
                        // Without InMemory, rows are read only from the parser and nothing is kept
                        // on the connection.
                        if (!_blaiseConnection.ConnectionStringBuilder.InMemory)
                        {
                            if (this._genericParserAdapter != null)
                            {
                                if (this.UseSearchData)
                                {
                                    // retrieve search record and adapt searchStartIndex 
                                    int startIndex = this._searchStartIndex;

                                    // Returns only the rows matching every collected name and
                                    // value pair. startIndex comes back as the position for the
                                    // next search, and the limit is then set to the number of
                                    // matches.
                                    dataTable = this._genericParserAdapter.SearchRecord(_searchFieldNames, _searchValues, _searchStartIndex,
                                        out startIndex);
                                    this._searchStartIndex = startIndex;

                                    // make sure we only retrieve records that are searched for...
                                    limit = dataTable.Rows.Count;
                                }
                                else
                                {
                                    // When in memory = false only readnext is allowed.
                                    if (readOrder != ReadOrderEnum.ReadNext)
                                    {
                                        // Any read order other than ReadNext throws when reading
                                        // straight from the file.
                                        throw new InvalidOperationException("Only readnext allowed for text files with inmemory=false");
                                    }

                                    // The form ID becomes the parser's start index. Anything below
                                    // 0 becomes -1, which is the from-the-start value.
                                    this._genericParserAdapter.StartIndex = GetStartIndex(formID, rowFilter);
                                    this._genericParserAdapter.Limit = limit;

                                    dataTable = this._genericParserAdapter.GetDataTable();
                                }

                                // The result is sized to the rows actually returned, which can be
                                // fewer than limit near the end of the file.
                                resultset.Data = new object[dataTable.Rows.Count, resultset.Meta.Length];

                                if (dataTable.Rows.Count > 0)
                                {
                                    int i = 0;
                                    foreach (DataRow dataRow in dataTable.Rows)
                                    {
                                        if ((i >= limit) && (limit > -1))
                                        {
                                            break;
                                        }

                                        AddRecord2Resultset(resultset, dataRow, i);

                                        i++;
                                    }
                                }

                                // After a read with a limit above 1, the connection learns whether
                                // the parser reached its Finished state. Reads with limit 1 or -1
                                // leave the flag unchanged.
                                if (limit > 1)
                                {
                                    _blaiseConnection.AllRecordsInMemory = (this._genericParserAdapter.State == GenericParser.ParserState.Finished);
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(rowFilter) ||
                            (!string.IsNullOrEmpty(sortOrder) && (string.Compare(sortOrder, "[FORMID]", true) != 0)))
                        {
                            // InMemory is on but no dataset exists yet. A row filter, or a sort
                            // other than "[FORMID]" (compared ignoring case), needs all rows, so
                            // the whole file is loaded here and kept on the connection.
                            CreateBlaiseDataSet(_blaiseConnection.ConnectionStringBuilder.AccessMode);
                            if ((_blaiseConnection.InMemoryDataSet != null) &&
                                ((_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet.Tables.Count > 0))
                            {
                                dataTable = (_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet.Tables[0];
                            }

                            if (dataTable != null)
                            {
                                // The filter and the sort are applied only when given. An empty
                                // sort keeps the table's order.
                                dataView = new DataView(dataTable);
                                if (!string.IsNullOrEmpty(rowFilter))
                                {
                                    dataView.RowFilter = rowFilter;
                                }

                                if (!string.IsNullOrEmpty(sortOrder))
                                {
                                    dataView.Sort = sortOrder;
                                }

                                // The result is the smaller of limit and the view size. Rows are
                                // then skipped by the same 1-based formID rule as the in-memory
                                // path.
                                int recordCount = (limit > -1) && (limit < dataView.Count) ? limit : dataView.Count;

                                resultset.Data = new object[recordCount, resultset.Meta.Length];

                                if (dataView.Count > 0)
                                {
                                    int i = 0;
                                    int rowIndex = 0;
                                    foreach (DataRowView rowView in dataView)
                                    {
                                        if ((rowIndex + 1) >= formID)
                                        {
                                            AddRecord2Resultset(resultset, rowView.Row, i);

                                            i++;
                                            if ((i >= limit) && (limit > -1))
                                            {
                                                break;
                                            }
                                        }

                                        rowIndex++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // InMemory is on with no filter and no sort beyond "[FORMID]". The
                            // requested page is read from the parser starting at formID, without
                            // loading the whole file.
                            if (this._genericParserAdapter != null)
                            {
                                this._genericParserAdapter.StartIndex = formID;
                                this._genericParserAdapter.Limit = limit;

                                dataTable = this._genericParserAdapter.GetDataTable();

                                resultset.Data = new object[dataTable.Rows.Count, resultset.Meta.Length];

                                if (dataTable.Rows.Count > 0)
                                {
                                    int i = 0;
                                    foreach (DataRow dataRow in dataTable.Rows)
                                    {
                                        if ((i >= limit) && (limit > -1))
                                        {
                                            break;
                                        }

                                        AddRecord2Resultset(resultset, dataRow, i);

                                        i++;
                                    }
                                }
                            }
                        }

                        // The values were already copied into resultset.Data before this point.
                        if (dataTable != null)
                        {
                            dataTable.Dispose();
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early return and any exception.
                if (dataView != null)
                {
                    dataView.Dispose();
                }
            }
        }

        /// <summary>
        /// A formID of -1 or less becomes -1. rowFilter does not affect the result.
        /// </summary>
        private int GetStartIndex(int formID, string rowFilter)
        {
            if (formID > -1)
            {
                return formID;
            }

            return -1;
        }

        /// <summary>
        /// Copies one source row into row rowIndex of resultset.Data, column by column in
        /// MetaDataDictionary order. The same rowIndex selects the row of the answer-info table
        /// kept in the source table's extended properties. That table must therefore have at least
        /// rowIndex + 1 rows.
        /// </summary>
        private void AddRecord2Resultset(Resultset resultset, DataRow row, int rowIndex)
        {
            DataTable dtAnswers = null;
            DataRow answerRow = null;

            if ((row.Table != null) &&
                (row.Table.ExtendedProperties.Contains(PritaNor.Blaise.Data.Common.Constants.ANSWERINFOTABLENAME)))
            {
                dtAnswers = row.Table.ExtendedProperties[PritaNor.Blaise.Data.Common.Constants.ANSWERINFOTABLENAME] as DataTable;
                answerRow = dtAnswers.Rows[rowIndex];
            }

            int i = -1;
            foreach (var metaData in resultset.MetaDataDictionary)
            {
                i++;
                // Any key beginning with "[" receives column 0 of the row, whatever its name.
                if (metaData.Key.StartsWith("["))
                {
                    // formid
                    resultset.Data[rowIndex, i] = row[0];
                }
                else if (metaData.Value.IsStatus)
                {
                    // first column name
                    int indexOfPostfix = metaData.Key.IndexOf("_STATUS");
                    // The answer column name is the key up to "_STATUS", so "AGE_STATUS" gives
                    // "AGE", and it is looked up in lower case. A status key without "_STATUS"
                    // makes IndexOf return -1, and Substring then throws.
                    string columnName = metaData.Key.Substring(0, indexOfPostfix);

                    AnswerInfo answerInfo = null;

                    if ((answerRow != null) &&
                        (dtAnswers.Columns.Contains(columnName.ToLower())))
                    {
                        answerInfo = answerRow[columnName.ToLower()] as AnswerInfo;

                        if (answerInfo != null)
                        {
                            // Response and Invalid store the status name, and SpecialAnswer stores
                            // the special answer value. Any other status writes nothing and leaves
                            // the cell as it was.
                            switch (answerInfo.Status)
                            {
                                case DataValues.AnswerStatus.Response:
                                case DataValues.AnswerStatus.Invalid:
                                    resultset.Data[rowIndex, i] = answerInfo.Status.ToString();
                                    break;

                                case DataValues.AnswerStatus.SpecialAnswer:
                                    resultset.Data[rowIndex, i] = answerInfo.SpecialAnswerValue;
                                    break;
                            }
                        }
                        else
                        {
                            // A missing answer table, missing column or null entry gives DBNull
                            // for the status cell.
                            resultset.Data[rowIndex, i] = DBNull.Value;
                        }
                    }
                    else
                    {
                        resultset.Data[rowIndex, i] = System.DBNull.Value;
                    }
                }
                else if (row.Table.Columns.Contains(metaData.Key))
                {
                    // Other keys copy the column of the same name. A key absent from the source
                    // table leaves its cell unset.
                    resultset.Data[rowIndex, i] = row[metaData.Key];
                }
            }
        }

        /// <summary>
        /// With an in-memory dataset, counts the rows matching rowFilter. When no filter is given
        /// and formID is set, the filter becomes "FormID &gt;= n", so formID 5 counts rows whose
        /// FormID is 5 or more. A given filter takes precedence and formID is then ignored. Without
        /// a dataset, the parser's RecordCount is returned, or -1 when there is no parser.
        /// </summary>
        public override int GetRecordCount(string rowFilter, int formID)
        {
            if (_blaiseConnection.InMemoryDataSet != null)
            {
                DataTable dataTable = (_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet.Tables[0];
                if (dataTable == null)
                {
                    throw new ArgumentNullException("DataTable has not been assigned or retrieved");
                }

                DataView dataView = new DataView(dataTable);

                string rowFilterToApply = rowFilter;

                if ((formID > -1) && string.IsNullOrEmpty(rowFilterToApply))
                {
                    rowFilterToApply += string.Format("{0} >= {1}", "FormID", formID);
                }

                if (dataView.RowFilter != rowFilterToApply)
                {
                    dataView.RowFilter = rowFilterToApply;
                }

                return dataView.Count;
            }
            else if (this._genericParserAdapter != null)
            {
                return this._genericParserAdapter.RecordCount;
            }

            return -1;
        }

        /// <summary>
        /// Switches file line numbers in the parser's output on or off. It has no effect when there
        /// is no parser.
        /// </summary>
        public override void SetIncludeFormID(bool value)
        {
            if (this._genericParserAdapter != null)
            {
                this._genericParserAdapter.IncludeFileLineNumber = value;
            }
        }

        /// <summary>
        /// Get ColumnAlias.
        /// </summary>
        /// <param name="name">Name of column.</param>
        /// <param name="schemaTable">SchemaTable.</param>
        /// <param name="functionType">Function type.</param>
        /// <returns>The column alias.</returns>
        protected override string GetColumnAlias(string name, SchemaTable schemaTable, FunctionTypeEnum functionType)
        {
            string columnAlias = name;

            if (functionType != FunctionTypeEnum.None)
            {
                columnAlias = string.Format("{0}_{1}", columnAlias, functionType.ToString());
            }

            string originalColumnAlias = columnAlias;

            if (schemaTable != null)
            {
                // Each retry is built from the base alias, not the previous attempt. For example,
                // AGE with FunctionTypeEnum.None stays AGE; if AGE exists it becomes AGE_1, then
                // AGE_2, until the schema table has no such column.
                int duplicate = 0;
                while (schemaTable.IsExistingColumnName(columnAlias))
                {
                    // if duplicate name (e.g. two tables in schema have a field with same name, or when FormID is requested.....) 
                    // then make new columnAlias.                
                    duplicate++;
                    columnAlias = string.Format("{0}_{1}", originalColumnAlias, duplicate);
                }
            }

            return columnAlias;
        }

        /// <summary>
        /// Returns true when last record is last record of data. Only filled for text file imports.
        /// </summary>
        public bool LastRecord
        {
            get
            {
                // False when no parser exists, for example when an in-memory dataset already
                // existed on the connection or the file was missing.
                return (this._genericParserAdapter != null) && (this._genericParserAdapter.LastRecord);
            }
        }

        /// <summary>
        /// Creates the search lists on first use and empties them otherwise, so the same list
        /// instances are reused between statements.
        /// </summary>
        private void InitializeSearchData()
        {
            if (_searchFieldNames == null)
            {
                _searchFieldNames = new List<string>();
            }

            _searchFieldNames.Clear();

            if (_searchValues == null)
            {
                _searchValues = new List<string>();
            }

            _searchValues.Clear();
        }

        protected override void ProcessWhereClause(IStatement astStatement, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet,
            Guid guid, PostQueryItems postQueryItems, Dictionary<string, string> selectedItems, StringBuilder rowFilter, StringBuilder sortOrder, IDataRecord dataRecord, ref bool retrievingSearchArgument, 
            ref string searchArgument, ref string searchOperator)
        {
            // Runs before the base walk, so names and values left from a previous statement cannot
            // pair with this statement's.
            this.InitializeSearchData();

            base.ProcessWhereClause(astStatement, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord,
                ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
        }

        protected override void ProcessSingleExpression(Expression exp, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet, Guid guid,
            PostQueryItems postQueryItems, Dictionary<string, string> selectedItems, StringBuilder rowFilter, StringBuilder sortOrder, ExpressionOperator conditionOperator,
            IDataRecord dataRecord, ref bool retrievingSearchArgument, ref string searchArgument, ref string searchOperator)
        {
            // The flag is reset for every expression. In "A = ? AND B > ?", A's name and value are
            // collected but B's are not.
            if ((conditionOperator != null) && (conditionOperator.Value == "="))
            {
                this._collectSearchArguments = true;
            }
            else
            {
                this._collectSearchArguments = false;
            }

            base.ProcessSingleExpression(exp, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder,
                conditionOperator, dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
        }

        protected override object ProcessExpressionItem(Expression exp, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet,
            Guid guid, PostQueryItems postQueryItems, Dictionary<string, string> selectedItems, StringBuilder rowFilter, StringBuilder sortOrder, IDataRecord dataRecord,
            ref bool retrievingSearchArgument, ref string searchArgument)
        {
            string name = null;
            string noQuotesValue = null;

            if (exp.Right is DbObject)
            {
                name = (exp.Right as DbObject).Identifier.ID;

                // ProcessItem receives the name as written, and the value it returns is what this
                // branch gives back. Backticks are stripped only from the copy kept for searching.
                object o = ProcessItem(name, SQLComposer.StatementPartEnum.Where, searchKey,
                                              ref isBlaiseDataSet, guid, null, postQueryItems, selectedItems,
                                              dataRecord, rowFilter, sortOrder, ref retrievingSearchArgument, ref searchArgument);

                if (this._collectSearchArguments)
                {
                    // A quoted name such as `AGE` is stored as AGE for the search.
                    if (name.Contains("`"))
                    {
                        name = name.Replace("`", null);
                    }
                    this._searchFieldNames.Add(name);
                }

                return o;
            }
            else if (exp.Right is StringValue)
            {
                StringValue stringvalue = (StringValue)(exp.Right);
                // The quoted literal is appended to the filter padded with spaces and is not added
                // to the search values.
                noQuotesValue = String.Format(" {0} ", stringvalue.QuotedValue);

                rowFilter.Append(noQuotesValue);
                return new Literal(stringvalue.QuotedValue);
            }
            else if (exp.Right is IntegerValue)
            {
                // With an operator, the operator is written directly before the number and padded,
                // so "-" and 5 give " -5 ". Without one, the bare number is appended with no
                // padding.
                if (exp.Operator != null)
                {
                    noQuotesValue = String.Format(" {0}{1} ", exp.Operator.Value, ((exp.Right as IntegerValue).Value));
                }
                else
                {
                    noQuotesValue = System.Convert.ToString(((exp.Right as IntegerValue).Value));
                }
                rowFilter.Append(noQuotesValue);
                return new Literal(noQuotesValue);
            }
            else if (exp.Right is DoubleValue)
            {
                // Same layout as the integer branch. The number is turned into text by
                // Convert.ToString using the current culture.
                if (exp.Operator != null)
                {
                    noQuotesValue = String.Format(" {0}{1} ", exp.Operator.Value, ((exp.Right as DoubleValue).Value));
                }
                else
                {
                    noQuotesValue = System.Convert.ToString(((exp.Right as DoubleValue).Value));
                }
                rowFilter.Append(noQuotesValue);
                return new Literal(noQuotesValue);
            }
            else if (exp.Right is Placeholder)
            {
                // The index is advanced before use, so paramIndex always ends on the last
                // parameter consumed.
                paramIndex++;

                // When a search argument is awaited, the parameter goes only into searchArgument
                // and the flag is cleared. Nothing is added to the filter or the search values,
                // and the method falls through to return null.
                if (retrievingSearchArgument)
                {
                    searchArgument = Convert.ToString(parameters[paramIndex].Value);
                    retrievingSearchArgument = false;
                }
                else
                {
                    object parameter_value = parameters[paramIndex].Value;
                    // The formatted value goes both into the row filter and into the search
                    // values. A null parameter value makes GetType throw.
                    noQuotesValue = PritaNor.Blaise.Data.Common.Util.GetFormattedRowFilterValue(parameter_value, parameter_value.GetType(), false, false);

                    rowFilter.Append(String.Format(" {0} ", noQuotesValue));

                    this.AddSearchValue(noQuotesValue);
                    return new Constant(parameters[paramIndex].Value);
                }

            }
            else if (exp.Right is PatternExpression)
            {
                // Pattern expressions are handled by the shared base logic with the same state.
                return ProcessPatternExpression(exp.Right as PatternExpression, parameters, ref paramIndex, searchKey,
                    ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord, ref retrievingSearchArgument, ref searchArgument);
            }

            // Other right-hand expression kinds, and the search-argument path, return null.
            return null;
        }

        /// <summary>
        /// Values are stored only while an equality comparison is being processed and the list
        /// exists. Single quotes are trimmed from both ends, so 'abc' becomes abc.
        /// </summary>
        private void AddSearchValue(string value)
        {
            if (this._collectSearchArguments && this._searchValues != null)
            {
                this._searchValues.Add(value.Trim(new char[] { '\'' }));
            }
        }

        #region Dispose

        /// <summary>
        /// The base accessor is closed first, then the parser when one exists.
        /// </summary>
        public override void Close()
        {
            base.Close();

            if (_genericParserAdapter != null)
            {
                _genericParserAdapter.Close();
            }
        }
        #endregion
    }
}
