/*
 * Reads and writes data records kept in XML: one root collection element holds one element per
 * record. XmlDataProvider wraps an XmlTextReader or XmlTextWriter and hands the parsing and
 * writing of each record to XmlRecordReader, which owns the shared DataRecord and Settings.
 * Reading starts with BeginRead or Reset, which place the reader inside the root element;
 * ReadNextRecord then loads records one at a time while _formID counts them. Writing starts with
 * BeginWrite, which either creates a new document or appends before the existing closing root tag;
 * it continues with WriteRecord and needs EndWrite to close the root. FormID, RecordCount and
 * SearchRecord move around the file by rereading it from the start, because the reader can only
 * move forward.
 */
using System;
using System.Data;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Text;
using System.Collections.Generic;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    namespace XmlData
    {
        class FieldInfo
        {
            internal FieldInfo()
            {}

            public string name { get; set; }
            public int? index { get; set; }
            public bool written { get; set; }
            public bool isContainer { get; set; }
        }

        /// <summary>
        /// Settings for reading and writing of Blaise datarecords in Xml format.
        /// </summary>
        public class Settings
        {
    #region Properties
            public string DataRecordName { get; set; }
            public string DataRecordCollectionName { get; set; }
            public bool UseArrayContainer { get; set; }
            public bool UseNumberOnEnums { get; set; }
            public string ContainerItemPostFix { get; set; }
    #endregion
            #region Methods

            /// <summary>
            /// Restores the defaults, and the constructor calls it, so a new Settings starts with
            /// an array container, enum values written as text and the element names below.
            /// </summary>
            public void Init()
            {
                UseArrayContainer = true;
                UseNumberOnEnums = false;
                // DataRecordName names each record element and DataRecordCollectionName names the
                // root. BeginWrite uses both, and the provider constructor uses the collection
                // name to build its raw closing tag.
                DataRecordName = "Datarecord";
                DataRecordCollectionName = "Dataset";
                ContainerItemPostFix = "Item";
            }
            #endregion Methods

            #region Constructors

            public Settings()
            {
                Init();
            }
            #endregion Constructors
        }

        /// <summary>
        /// Reading and writing of Blaise datarecords in Xml format.
        /// </summary>
        public partial class XmlDataProvider
        {
            private XmlRecordReader _recordReader;
            private string _dataFileName;
            private XmlTextReader _xmlReader;
            private XmlTextWriter _xmlWriter;
            /// <summary>
            /// Counts the records read or written since the last BeginRead or BeginWrite. Right
            /// after ReadNextRecord it equals the one-based FormID of the record just loaded.
            /// </summary>
            private int _formID;
            private bool _append;
            /// <summary>
            /// UTF-8 bytes of the closing root tag. When appending, this tag is stepped over and
            /// then written back as raw bytes.
            /// </summary>
            private byte[] _endTag;
            private bool _blaise4Compatible;
    #region Properties

            public IHierarchicalRecord DataRecord
            {
                get
                {
                    return _recordReader.DataRecord;
                }
                set
                {
                    _recordReader.DataRecord = value;
                }
            }

            public Settings Settings
            {
                get
                {
                    return _recordReader.Settings;
                }
            }
            public Action<Exception, ErrorFieldInfo> ImportExceptionHandler
            {
                get
                {
                    return _recordReader.ImportExceptionHandler;
                }
                set
                {
                    _recordReader.ImportExceptionHandler = value;
                }
            }
    #endregion

            #region Constructors

            public XmlDataProvider(IHierarchicalRecord dataRecord, string dataFileName)
                : this(dataRecord, dataFileName, false)
            {
            }

            /// <summary>
            /// -1 means the file has not been counted yet. Any other value is the cached result of
            /// RecordCount.
            /// </summary>
            private int _recordCount = -1;

            public XmlDataProvider(IHierarchicalRecord dataRecord, string dataFileName, bool append, bool blaise4Compatible = false)
            {
                _recordReader = new XmlRecordReader(dataRecord);
                _dataFileName = dataFileName;
                _append = append;
                // Built once from the collection name as it stands when the provider is
                // constructed. A later change to Settings.DataRecordCollectionName does not update
                // it.
                _endTag = Encoding.UTF8.GetBytes(@"</" +
                    Settings.DataRecordCollectionName + ">");
                _blaise4Compatible = blaise4Compatible;
            }
            #endregion

            #region XmlReader/XmlTextWriter wrapper methods

            /// <summary>
            /// Prepare reading.
            /// </summary>
            public void Reset()
            {
                // Closes the current reader before reopening, so each Reset starts again from the
                // first record.
                if (_xmlReader != null)
                {
                    Close();
                }
                BeginRead();
            }

            /// <summary>
            /// Prepare reading.
            /// </summary>
            public void BeginRead()
            {
                // Opens the file by name each time, which is how every rewind gets back to the
                // start of a forward-only reader.
                _xmlReader = new XmlTextReader(_dataFileName);
                // With no resolver, the reader fetches no external resources that the document
                // refers to.
                _xmlReader.XmlResolver = null;
                // Steps past the root start tag, so IsStartElement, EOF and ReadNextRecord then
                // see the first record element.
                _xmlReader.ReadStartElement(); // move past start element
                _formID = 0;
                _recordReader.FormID = 0;
            }
            public static string GetMainCommentString(IPreparedDatamodel dataModel)
            {
                // Builds the header comment from the product version, the current local date and
                // time joined by a T, and the data model's name and checksum.
                return string.Format("XML file created by Blaise ({0}) on {1}T{2} using dictionary {3} ({4})",
                        ProductInfo.Version, DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), DateTime.Now.ToString(@"HH\:mm\:ss"),
                        dataModel.Name, dataModel.DataChecksum);
            }
            public static string GetAppendCommentString()
            {
                return string.Format("XML file appended by Blaise ({0}) on {1}T{2}", 
                        ProductInfo.Version, DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), DateTime.Now.ToString(@"HH\:mm\:ss"));
            }
            /// <summary>
            /// Prepare writing.
            /// </summary>
            public void BeginWrite()
            {
                _formID = 0;
                // Appending needs the file to end exactly with the closing root tag. The stream is
                // placed at the start of that tag, so the new records overwrite it, and EndWrite
                // writes it back.
                if (_append)
                {
                    FileStream fs = File.Open(_dataFileName, FileMode.Open, FileAccess.ReadWrite);
                    // With the defaults, "</Dataset>" is 10 bytes, so the position becomes 10
                    // bytes before the end.
                    fs.Seek(-_endTag.Length, SeekOrigin.End); // move past end element
                    var emptyDataSetTag = Encoding.UTF8.GetBytes(@"</" +
                    Settings.DataRecordName + ">");
                    // Steps back by the length of the record closing tag, 13 bytes for
                    // "</Datarecord>". Reading those bytes moves the position forward again to the
                    // start of the closing root tag.
                    fs.Seek(-emptyDataSetTag.Length, SeekOrigin.Current); // move past end element

                    var foundBytes = new byte[emptyDataSetTag.Length];
                    fs.Read(foundBytes, 0, emptyDataSetTag.Length);
                    
                    // True when the bytes just before the closing root tag match the record
                    // closing tag.
                    var isEmptyDataSet = foundBytes.SequenceEqual(emptyDataSetTag);
                
                    _xmlWriter = new XmlTextWriter(fs, Encoding.UTF8);
                    // In Blaise 4 compatible mode, an append comment is written only when that
                    // match holds.
                    if (_blaise4Compatible && (isEmptyDataSet))
                    {
                        _xmlWriter.WriteComment(GetAppendCommentString());
                    }
                }
                else
                {
                    // A new file starts with the XML declaration, the optional header comment and
                    // the root start element; record elements follow through WriteRecord.
                    _xmlWriter = new XmlTextWriter(_dataFileName, Encoding.UTF8);
                    _xmlWriter.WriteStartDocument();
                    if (_blaise4Compatible)
                    {
                        _xmlWriter.WriteComment(GetMainCommentString(DataRecord.DataModel));
                    }
                    _xmlWriter.WriteStartElement(Settings.DataRecordCollectionName);
                    // Compatible mode also declares the blaise and xsi namespace prefixes, and
                    // points the schema location at a schema file named after the data model.
                    if (_blaise4Compatible)
                    {
                        _xmlWriter.WriteAttributeString("xmlns", "blaise", null, "http://namespaces.vendor.example/Blaise/BlaiseTypes");
                        _xmlWriter.WriteAttributeString("xmlns", "xsi", null, @"http://www.w3.org/2001/XMLSchema-instance");
                        _xmlWriter.WriteAttributeString("xsi", "schemaLocation", null,
                            string.Format(@"http://www.w3.org/2001/XMLSchema-instance {0}.xsd",
                        DataRecord.DataModel.Name));
                    }
                }


            }

            /// <summary>
            /// Complete writing.
            /// </summary>
            public void EndWrite()
            {
                // Does nothing when BeginWrite has not been called.
                if (_xmlWriter != null)
                {
                    if (_append)
                    {
                        // the existing closing element was skipped when appending, write it back as raw bytes
                        _xmlWriter.Flush();
                        // The earlier flush pushes the writer's buffered output into the stream
                        // first, so the raw closing tag lands after the last record and not before
                        // it.
                        _xmlWriter.BaseStream.Write(_endTag, 0, _endTag.Length);
                        _xmlWriter.Flush();
                    }
                    else
                    {
                        // Closes the root element that BeginWrite opened for a new file.
                        _xmlWriter.WriteEndElement();
                    }
                    Close();
                }
            }

            /// <summary>
            /// Closing.
            /// </summary>
            public void Close()
            {
                // Closes whichever of the reader and writer exist. Both references are kept, so
                // later null checks still see them.
                if (_xmlReader != null)
                {
                    _xmlReader.Close();
                }
                if (_xmlWriter != null)
                {
                    _xmlWriter.Close();
                }
            }

            /// <summary>
            /// Read next record.
            /// </summary>
            /// <returns></returns>
            /// <remarks>Just a code-saver</remarks>
            public bool ReadNextRecord()
            {
                // Fails when no reader is open, when the record reader reports it should stop, or
                // when the reader is not on a start element, which is the case at the closing root
                // tag.
                if ((_xmlReader != null) && (_recordReader.GoOnReading && _xmlReader.IsStartElement()))
                {
                    // The record reader gets the count before this record, which is 0 for the
                    // first one. Afterwards _formID holds the one-based FormID of the record just
                    // loaded.
                    _recordReader.FormID = _formID;
                    _recordReader.ReadXml(_xmlReader);
                    _formID++;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Write a record.
            /// </summary>
            /// <remarks>Just a code-saver</remarks>
            public void WriteRecord()
            {
                // Does nothing unless BeginWrite has created a writer. Each call writes the
                // current DataRecord as one record element.
                if (_xmlWriter != null)
                {
                    _recordReader.WriteXml(_xmlWriter);
                    _formID++;
                }
            }
            #endregion

            #region Date retrieval

            /// <summary>
            /// Gets the formId of the current record.
            /// </summary>
            public int FormID
            {
                get
                {
                    return _formID;
                }
                set
                {
                    // The target is one-based. A target at or before the current record, a target
                    // of zero or less, or no open reader all cause a rewind to the first record.
                    if (value <= this.FormID | value <= 0 | _xmlReader == null)
                    {
                        this.Reset();
                    }
                    bool success = !EOF;
                    // The reader sits on the first unread record element, so its name is used to
                    // jump from record to record.
                    string currentName = _xmlReader.LocalName;
                    // Example with value 3 after a rewind: two skips raise _formID to 2, then 2+1
                    // equals 3 and ReadNextRecord loads the third record, leaving FormID at 3.
                    while ((FormID + 1 < value) & success)
                    {
                        success = _xmlReader.ReadToFollowing(currentName);
                        if (success)
                        {
                            _formID++;
                        }
                    }
                    if (success && FormID + 1 == value)
                    {
                        success = this.ReadNextRecord();
                    }
                    else
                    {
                        // Reached for a target of zero or less, or when the file runs out before
                        // the target. The record is cleared in both cases, and the exception below
                        // follows whenever a read failed.
                        this._recordReader.DataRecord.ClearData();
                    }
                    if (!success)
                    {
                        // Thrown for a target past the last record, and for any target on a file
                        // without records.
                        throw new ArgumentException(string.Format("Could not move to record with formID={0}", value));
                    }
                }
            }

            /// <summary>
            /// Determines number of records
            /// </summary>
            public int RecordCount
            {
                get
                {
                // Once counted, the file is never recounted, and the cached value is returned
                // without moving the reader.
                if (_recordCount > -1)
                {
                    return _recordCount;
                }
                if (_xmlReader == null)
                {
                    BeginRead();
                }
                else if (FormID > 0)
                {
                    Reset();
                }
                // The record under the reader is not counted by the loop, so the total is the
                // number of successful skips plus one.
                bool hasRecords = !EOF;
                bool success = hasRecords;
                string currentName = _xmlReader.LocalName;
                // Example with three records: two skips succeed, which raises _formID to 2, and
                // the third fails, so the count is 3.
                while (!EOF & success)
                {
                    success = _xmlReader.ReadToFollowing(currentName);
                    if (success)
                    {
                        _formID++;
                    }

                    }
                _recordCount = hasRecords ? FormID + 1 : 0;
                // Counting leaves the reader at the end, so it is rewound. Any earlier read
                // position is lost and FormID goes back to 0.
                Reset();
                return _recordCount;
                }
                }

            /// <summary>
            /// End of file indicator.
            /// </summary>
            public bool EOF
            {
                get
                {
                    // False when no reader is open. Otherwise true once the reader is no longer on
                    // a record element.
                    return (_xmlReader != null) && (!_xmlReader.IsStartElement());
                }
            }

            /// <summary>
            /// Begin of file indicator.
            /// </summary>
            public bool BOF
            {
                get
                {
                    // True until the first record has been read or written since the last
                    // BeginRead or BeginWrite.
                    return FormID == 0;
                }
            }

            /// <summary>
            /// Searches for records that equal the given fieldname - value pairs,
            /// this method is tuned for searching files that are sorted in the same order as the
            /// given fieldnames.
            /// </summary>
            /// <param name="fieldNames">List of names of fields that should have specified value.</param>
            /// <param name="fieldValues">List of fieldvalues that the fields should have.</param>
            /// <param name="start">start index</param>
            /// <param name="finish">returns the index of the next record to be scanned, readNext is assumed.</param>
            /// <returns>True if found, false otherwise.</returns>
            public bool SearchRecord(List<string> fieldNames, List<object> fieldValues, int start, out int finish)
            {
                bool result = false;
                finish = start;
                if (fieldNames != null && fieldValues != null)
                {
                    // Jumps to start only when it differs from the current count. Setting FormID
                    // loads that record, or clears the record when start is 0.
                    if (start != _formID)
                    {
                        this.Reset();
                        this.FormID = start;
                    }
                    bool goOnReading = true;

                    // The current record is checked first only when one is loaded. After that,
                    // records are read until RecordMatches reports a match or a record beyond the
                    // search values, or until the file ends.
                    for (result = (_formID>0 && RecordMatches(fieldNames, fieldValues, out goOnReading));
                        goOnReading && this.ReadNextRecord(); result = RecordMatches(fieldNames, fieldValues, out goOnReading)) {}

                    // This is the FormID of the last record loaded: the match, or the record that
                    // ended the search.
                    finish = _formID;
               }
                return result;
            }

            /// <summary>
            /// Compares data of this record with search arguments.
            /// </summary>
            /// <param name="fieldNames">List of names of fields that should have specified value.</param>
            /// <param name="fieldValues">List of fieldvalues that the fields should have.</param>
            /// <param name="goOnReading">Indicates to continue search.</param>
            /// <returns>True when record found.</returns>
            private bool RecordMatches(List<string> fieldNames, List<object> fieldValues, out bool goOnReading)
            {
                // Records are assumed sorted by the given fields. A field below its search value
                // means a later record could still match, while a field above it ends the search.
                goOnReading = false;
                bool isFound = false;
                // Example with fields A and B and values 5 and 2: a record with A=5, B=1 keeps the
                // search going, A=6 stops it, and A=5, B=2 is found. An empty field list matches
                // nothing and stops the search.
                for (int i = 0; i < fieldNames.Count; i++)
                {
                    int result = Compare(fieldNames[i], fieldValues[i]);
                    if (result < 0)
                    {
                        goOnReading = true;
                        break;
                    }
                    if (result > 0)
                    {
                        break;
                    }
                    if (i == fieldNames.Count - 1)
                    {
                        isFound = true;
                    }
                }
                return isFound;
            }
            /// <summary>
            /// Compares the current record's value of the field with a search value: integers and
            /// decimals by number, anything else as text without regard to case.
            /// </summary>
            private int Compare(string fieldName, object value)
            {
                // The record's field value decides the comparison, and the search value is
                // converted to that value's type. The sign of the result says whether the record
                // value is below, equal to or above the search value.
                object fieldValue = DataRecordHelper.GetValue(fieldName, DataRecord);
                if (fieldValue is int)
                {
                    return Compare((int)fieldValue, System.Convert.ToInt32(value));
                }
                if (fieldValue is decimal)
                {
                    return Compare((decimal)fieldValue, System.Convert.ToDecimal(value));
                }
                // The true argument makes the text comparison ignore case.
                return string.Compare(System.Convert.ToString(fieldValue), System.Convert.ToString(value), true);
            }
            /// <summary>
            /// Returns -1, 0 or 1 by numeric order. The decimal overload below works the same way.
            /// </summary>
            private int Compare(int i, int j)
            {
                if (i < j)
                {
                    return -1;
                }
                if (i > j)
                {
                    return 1;
                }
                return 0;
            }

            private int Compare(decimal x, decimal y)
            {
                if (x < y)
                {
                    return -1;
                }
                else if (x > y)
                {
                    return 1;
                }

                return 0;
            }
            #endregion
        }
    }
}
