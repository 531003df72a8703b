/*
 * Holds one named field's answer as a typed DataValue and reads or writes it as a "Field" XML
 * element in either the BlaiseApiService or DataRecord format. Reading handles attributes first:
 * the name, then DataType, which creates the value, then the status and value for the chosen
 * format. After that it reads the start tag, any child elements through a virtual hook, and the
 * end tag. Writing mirrors this order. ValueAsString and SetValueAsString convert between the
 * typed value and XML text for the DataRecord format.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
	class FieldData : IFieldData, IXmlSerializable
	{
		public const string ResponseName = "Response";
		public const string DontKnowName = "DontKnow";
		public const string RefusalName = "Refusal";
		public const string UnprocessedName = "Unprocessed";

		internal const string xmlElementName = "Field";
		internal const string xmlNameName = "Name";
		internal const string xmlStatusName = "Status";
		internal const string xmlTextName = "Text";
		private const string xmlAnswerStatusName = "AnswerStatus";
		private const string xmlSpecialAnswerName = "SpecialAnswer";
		private const string xmlValueName = "Value";

		/// <summary>
		/// Stays null until SetDataType runs, so Value, ValueAsString and the writers need
		/// SetDataType or ReadXml to have run first.
		/// </summary>
		protected DataValue _answer;
		protected string _name;

		// = Constructors =
		public FieldData()
		{ }

		public FieldData(string name)
		{
			_name = name;
		}
		
		internal void SetDataType(DataType datatype)
		{
			// Replaces any existing value, so a previously stored answer is discarded.
			_answer = ValueFactory.CreateValue(datatype);
		}

		// = Properties = 
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public IDataValue Value
		{
			get { return _answer; }
		}

		// = XmlSerializable Members =
		public XmlSchema GetSchema() { return null; }

		public void ReadXml(XmlReader reader)
		{
			ReadXml(reader, XmlDataFormat.BlaiseApiService);
		}

		internal void ReadXml(XmlReader reader, XmlDataFormat format)
		{
			// Must be captured while still on the start tag. For a self-closing <Field .../> there
			// is no end tag, so calling ReadEndElement would fail.
			bool emptyContent = reader.IsEmptyElement;
			ReadXmlAttributes(reader, format);  // MUST read attributes before reading element name, as the latter moves the 'current' position forward
			reader.ReadStartElement();
			ReadXmlElements(reader);
			if (!emptyContent)
				reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			WriteXml(writer, XmlDataFormat.BlaiseApiService);
		}

		internal void WriteXml(XmlWriter writer, XmlDataFormat format)
		{
			writer.WriteStartElement(xmlElementName);
			WriteXmlAttributes(writer, format);
			WriteXmlElements(writer);
			writer.WriteEndElement();
		}

		protected virtual void ReadXmlAttributes(XmlReader reader, XmlDataFormat format)
		{
			_name = reader.GetAttribute(xmlNameName);
			// DataType is read before the status because every status branch below writes into the
			// value created here.
			SetDataType(BlaiseXmlConvert.ToDataType(reader.GetAttribute("DataType")));
			switch (format)
			{
				case XmlDataFormat.BlaiseApiService:
					string statusString = reader.GetAttribute(xmlStatusName);
					AnswerStatus status = BlaiseXmlConvert.ToAnswerStatus(statusString);
					// Response parses the Text attribute into the value. SpecialAnswer stores the
					// raw status string itself as the special answer. Any other status marks the
					// value Empty.
					switch (status)
					{
						case AnswerStatus.Response:
							DataConvert.SetValueAsString(_answer, reader.GetAttribute(xmlTextName));
							break;
						case AnswerStatus.SpecialAnswer:
							((CoreDataValue)_answer).SpecialAnswer = statusString;
							break;
						default: // AnswerStatus.NoAnswer
							((CoreDataValue)_answer).AnswerStatus = AnswerStatus.Empty;
							break;
					}
					break;
				case XmlDataFormat.DataRecord:
					// Enum.Parse matches the enum name case-insensitively and throws if the
					// attribute is missing or not a known name. Statuses other than Response and
					// SpecialAnswer leave the value as created.
					AnswerStatus status2 = (AnswerStatus)Enum.Parse(typeof(AnswerStatus), reader.GetAttribute(xmlAnswerStatusName), true);
					switch (status2)
					{
						case AnswerStatus.Response:
							SetValueAsString(reader.GetAttribute(xmlValueName));
							break;
						case AnswerStatus.SpecialAnswer:
							((CoreDataValue)_answer).SpecialAnswer = reader.GetAttribute(xmlSpecialAnswerName);
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Hook for subclasses to read child elements between the start and end tags; does nothing
		/// here.
		/// </summary>
		protected virtual void ReadXmlElements(XmlReader reader) { }

		protected virtual void WriteXmlAttributes(XmlWriter writer, XmlDataFormat format)
		{
			writer.WriteAttributeString(xmlNameName, Name);
			switch (format)
			{
				case XmlDataFormat.BlaiseApiService:
					// DataType is written in both formats so that ReadXmlAttributes can recreate a
					// value of the same type.
					writer.WriteAttributeString("DataType", _answer.DataType.ToString());
					writer.WriteAttributeString(xmlStatusName, BlaiseXmlConvert.ToStatusString(_answer));
					writer.WriteAttributeString(xmlTextName, DataConvert.ToValueString(_answer));
					break;
				case XmlDataFormat.DataRecord:
					writer.WriteAttributeString("DataType", _answer.DataType.ToString());
					// Writes the enum name, which the DataRecord branch of ReadXmlAttributes
					// parses back.
					writer.WriteAttributeString(xmlAnswerStatusName, Enum.GetName(typeof(AnswerStatus), ((CoreDataValue)_answer).AnswerStatus));
					switch (((CoreDataValue)_answer).AnswerStatus)
					{
						case AnswerStatus.Response:
							writer.WriteAttributeString(xmlValueName, ValueAsString);
							break;
						case AnswerStatus.SpecialAnswer:
							writer.WriteAttributeString(xmlSpecialAnswerName, ((CoreDataValue)_answer).SpecialAnswer);
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Hook for subclasses to write child elements inside the Field element; does nothing here.
		/// </summary>
		protected virtual void WriteXmlElements(XmlWriter writer) { }


		// = Methods =
		internal static string IntArrayToString(int[] value, char separator)
		{
			string returnValue = string.Empty;
			// Joins elements with the separator and puts none before the first. For example, {10,
			// 30, 0} with '-' gives "10-30-0", and an empty array gives an empty string.
			for (int index = value.GetLowerBound(0); index <= value.GetUpperBound(0); index++)
			{
				if (index > value.GetLowerBound(0))
					returnValue += separator.ToString();
				returnValue += XmlConvert.ToString(value[index]);
			}
			return returnValue;
		}

		internal string ValueAsString
		{
			get
			{
				switch (_answer.DataType)
				{
					case DataType.Date:
					case DataType.Datetime:
						// Unspecified mode writes the date and time without a time-zone offset,
						// matching the mode used when parsing in SetValueAsString.
						return XmlConvert.ToString(((_answer as DataValue<DateTime>).Value), XmlDateTimeSerializationMode.Unspecified);
					case DataType.Integer:
						return XmlConvert.ToString(((_answer as DataValue<int>).Value));
					case DataType.Real:
					case DataType.Money:
						return XmlConvert.ToString(((_answer as DataValue<decimal>).Value));
					case DataType.Boolean:
						// Boolean values are held as text, so they are returned unchanged.
						return ((_answer as DataValue<string>).Value);
					case DataType.Classification:
						return (_answer as IDataValue<string>).Value;
					case DataType.Time:
						return IntArrayToString(((_answer as DataValue<int[]>).Value), '-');
					default:
						// Do nothing intentionally : text, blob, auxfield are done sometime else
						return string.Empty;
				}
			}
		}

		internal static int[] ToIntArray(string value, char separator)
		{
			// Reverses IntArrayToString: "10-30-0" becomes {10, 30, 0}. A segment that is not an
			// integer, such as the empty one in "10--0", makes XmlConvert.ToInt32 throw.
			string[] arr = value.Split(new char[] { separator });
			int[] returnValue = new int[arr.GetUpperBound(0) + 1];
			for (int index = arr.GetLowerBound(0); index <= arr.GetUpperBound(0); index++)
				returnValue[index] = XmlConvert.ToInt32(arr[index]);
			return returnValue;
		}
		internal void SetValueAsString(string value)
		{
			// Null, empty or whitespace text leaves the value exactly as SetDataType created it.
			if (string.IsNullOrWhiteSpace(value)) return; // Leave to DontKnow as default status of answer
			switch (_answer.DataType)
			{
				case DataType.Date:
				case DataType.Datetime:
					(_answer as IDataValue<DateTime>).Value = XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Unspecified);
					break;
				case DataType.Integer:
					(_answer as IDataValue<int>).Value = XmlConvert.ToInt32(value);
					break;
				case DataType.Real:
				case DataType.Money:
					(_answer as IDataValue<decimal>).Value = XmlConvert.ToDecimal(value);
					break;
				case DataType.Boolean:
					(_answer as IDataValue<string>).Value = value; // Just storing the text by opposed to setting value 1 or 0
					break;
				case DataType.Classification:
					(_answer as IDataValue<string>).Value = value;
					break;
				case DataType.Time:
					(_answer as IDataValue<int[]>).Value = ToIntArray(value, '-');
					break;
				default:
					// Do nothing intentionally : enumerated, text, blob, auxfield are done sometime else
					break;
			}
		}
	}
}
