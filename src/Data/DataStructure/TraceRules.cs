/*
 * Writes a rule-execution trace as an XML file. Open creates a new file under the trace path,
 * BeginSection and EndSection write nested elements, WriteItem adds attributes, and Close ends the
 * file. BeginSection, EndSection, WriteItem and Close do nothing while no writer is open. Part
 * tracks the position: None when closed, Section between elements, and Attributes right after a
 * start element. File names share one per-process prefix, built at the first Open, followed by a
 * running counter.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace PritaNor.Blaise.Data.DataStructure
{
	public class TraceRules
	{
		private XmlTextWriter _writer;

		private string _tracePath;

		/// <summary>
		/// Maps 0–25 to a–z, 26–51 to A–Z, and larger values to their last digit; for example,
		/// minute 30 gives 'E' and minute 55 gives '5'.
		/// </summary>
		private char GetChar(int value)
		{
			if (0 <= value && value <= 25)
			{
				return (char)('a' + value);
			}
			else if (value <= 25 + 26)
			{
				return (char)('A' + (value - 26));
			}
			else
				return (char)('0' + ((value % 10)));
		}

        static private string _fileName;
        static private int _index;

		private string GetUniqueFileName()
		{
			var name = new StringBuilder();
            if ( string.IsNullOrEmpty( _fileName ) )
            {
                var now = DateTime.Now;
                name.Append(GetChar(now.Month));
                name.Append(GetChar(now.Day));
                name.Append(GetChar(now.Hour));
                name.Append(GetChar(now.Minute));
                name.Append(GetChar(now.Second));

                _fileName = name.ToString();
            }
            else
                name.Append(_fileName);

            _index++;

            // Because the prefix and counter are static, every instance in the process shares
            // them; index 12 gives the prefix followed by 000012.xml.
            return string.Format( "{0}{1:D6}{2}", _fileName, _index, ".xml" );
		}


		internal TraceRules(string tracePath)
		{
			_tracePath = tracePath;
			_part = TracePart.None;
		}

		private bool _includeTimeInfo = true;


		public bool IncludeTimeInfo
		{
			get { return _includeTimeInfo; }
			set { _includeTimeInfo = value; }
		}

		private TracePart _part;

		public void BeginSection(string name)
		{
			if (_writer == null) return;

			_writer.WriteStartElement(name);
			_part = TracePart.Attributes;
			if (IncludeTimeInfo)
			{
				DateTime now = DateTime.Now;
				WriteItem("time", string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", now.Hour, now.Minute, now.Second, now.Millisecond));
			}
		}

		public void EndSection()
		{
			if (_writer == null) return;

			_writer.WriteEndElement();
			_part = TracePart.Section;
		}

		public void WriteItem(string name, string text)
		{
			if (_writer == null) return;

			_writer.WriteAttributeString(name, text);
		}

		public void Close()
		{
			if ( _writer == null ) return;
			
			_writer.Close();
			_writer = null;

			_part = TracePart.None;
		}

		public void Open()
		{

			string name = Path.Combine(_tracePath, GetUniqueFileName());
			_writer = new XmlTextWriter(name, System.Text.Encoding.UTF8);
			_part = TracePart.Section;
		}

		public TracePart Part
		{
			get { return _part; }
		}
	}
}
