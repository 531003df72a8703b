/*
 * Gathers the options that control reading and writing a text data file, copied once from a
 * connection string builder into one value. The constructor fills every field, then replaces the
 * default UTF-8 encoding with any encoding the builder names and parses the fixed column width
 * list. Because this is a struct with a List field, copies share the same ColumnWidths list.
 */
using System;
using PritaNor.Blaise.Data.Common;
using System.Collections.Generic;
using System.Text;

namespace PritaNor.Blaise.Data.TextFileUtils
{
    public struct TextFileSettings
    {
        public TextFileFormat			FileFormat;
	public List<int>				ColumnWidths; 
	public bool						Header;
	public string					Delimiter;
	public string					Separator;
	public string					DateDelimiter;
	public string					TimeDelimiter;
	public string					DecimalSeparator;
	public string					DateFormat;
	public string					TimeFormat;
    public string                   OffRouteChar;
    public string                   UnprocessedChar;
    public bool                     Blaise4Compatible;
    public Encoding                 Encoding;
    public bool                     LeadingZeros;
    public bool                     TrailingSpaces;
    public FieldFormat              FieldFormat;
    public string                   RefusalChar;
    public string                   DontKnowChar;
    public bool                     CreateBDIX;

    public TextFileSettings(BlaiseConnectionStringBuilder csb)
    {
        FileFormat          = csb.TextFileFormat;
	    Header				= csb.Header;
	    Delimiter			= csb.StringDelimiter;
	    Separator			= csb.Separator;
	    DateDelimiter		= csb.DateDelimiter;
	    TimeDelimiter		= csb.TimeDelimiter;
	    DecimalSeparator	= csb.DecimalSymbol;
	    DateFormat			= csb.DateFormat;
	    TimeFormat			= csb.TimeFormat;
        Blaise4Compatible   = csb.Blaise4CompatibleText;
        OffRouteChar        = csb.OffRouteChar;
        UnprocessedChar     = csb.UnprocessedChar;
        Encoding            = Encoding.UTF8;
        LeadingZeros        = csb.LeadingZeros;
        TrailingSpaces      = csb.TrailingSpaces;
        FieldFormat         = csb.FieldFormat;
        RefusalChar         = csb.RefusalChar;
        DontKnowChar        = csb.DontKnowChar;
        CreateBDIX          = csb.CreateBDIX;
        // ColumnWidths must exist before SetColumnWidths adds to it, and a struct constructor must
        // assign every field before it calls instance methods.
        ColumnWidths        = new List<int>();

        SetEncoding(csb);

        SetColumnWidths(csb.ColumnWidths);
    }

    void SetColumnWidths(string widthsString)
    {
        if (!string.IsNullOrWhiteSpace(widthsString))
        {
            // Commas, hyphens and spaces all separate widths, so "10,5 8" and "10-5-8" both give
            // 10, 5, 8. int.Parse throws on any other text.
            string[] widthItems = widthsString.Split(new char[] { ',', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string widthItem in widthItems)
            { 
                ColumnWidths.Add(int.Parse(widthItem));
            }
        }
    }

    void SetEncoding(BlaiseConnectionStringBuilder csb)
    {
        string textFileEncoding = csb.TextFileEncoding;
        if (string.IsNullOrEmpty(textFileEncoding))
        {
            Encoding = Encoding.UTF8;
            return;
        }

        int val;
        // A numeric value is taken as a code page number and any other value as an encoding name.
        // Both calls throw if the platform does not know the encoding.
        if (Int32.TryParse(textFileEncoding, out val))
        {
            Encoding = Encoding.GetEncoding(val);
            return;
        }

        Encoding = Encoding.GetEncoding(textFileEncoding);
    }
    }
}
