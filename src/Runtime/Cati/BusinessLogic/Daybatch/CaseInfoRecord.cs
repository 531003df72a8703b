/*
 * Fills one case record from a database row and hands its values out through read/write properties
 * and matching Get methods. The parameterless constructor leaves every field at its type default,
 * so a caller fills the record through one of two Init overloads. The IDataReader overload reads
 * the reader's current row by column name and needs every named column to exist. It resets the
 * optional fields before reading them. The DataRow overload walks whatever columns the table has,
 * converts loosely typed values field by field, leaves fields with no matching column unchanged
 * and keeps unrecognised columns in a dictionary. Properties and Get methods share the same
 * backing fields, so a value set through a setter is what the Get method returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
	/// <summary>
	/// Serializable makes every instance field part of the serialized state, including the
	/// extra-column dictionary, so its values must also be serializable for serialization to
	/// succeed.
	/// </summary>
	[Serializable]
	public class CaseInfoRecord : ICaseInfoRecord
	{

		private Guid _instrumentId;

		private string _primaryKeyValue;

		private int _filterResult;

		private int _callResult;

		private int _nrOfCalls;

		private int _appointmentType;

		private DateTime _appointmentStartDate;

		private DateTime _appointmentStartTime;

		private DateTime _appointmentEndDate;

		private DateTime _appointmentEndTime;

		private string _appointmentWeekdays;

		private string _timeZone;

		private string _group;

		private string _interviewer;

		private DateTime _startDate;

		private DateTime _endDate;

		private DateTime _created;

		private DateTime _modified;

		/// <summary>
		/// Holds columns the DataRow overload has no field for, keyed by column name. Both Init
		/// overloads replace it with a new empty dictionary, and only the DataRow path adds to it.
		/// </summary>
		private Dictionary<string, object> _unknownData = new Dictionary<string, object>();

		public CaseInfoRecord()
		{
		}

		/// <summary>
		/// Reads the reader's current row, so the caller must have positioned the reader with Read
		/// first. Every column is found by name through GetOrdinal, which raises an error for a
		/// missing name, so the result set must contain each column used here even when its value
		/// is null.
		/// </summary>
		public void Init(IDataReader dataReader)
		{
			// InstrumentId must arrive as a string that Guid.Parse accepts; a malformed string
			// throws a FormatException before any other field is assigned.
			_instrumentId = Guid.Parse(dataReader.GetString(dataReader.GetOrdinal("InstrumentId")));

			// PrimaryKeyValue, FilterResult, NrOfCalls and TimeZone are read with no DBNull check,
			// so these four columns are expected to hold values.
			_primaryKeyValue = dataReader.GetString(dataReader.GetOrdinal("PrimaryKeyValue"));

			_filterResult = dataReader.GetInt32(dataReader.GetOrdinal("FilterResult"));

			// A null column leaves the field at its default: 0, DateTime.MinValue or null.
			_callResult = 0;
			_appointmentType = 0;
			_appointmentStartDate = DateTime.MinValue;
			_appointmentStartTime = DateTime.MinValue;
			_appointmentEndDate = DateTime.MinValue;
			_appointmentEndTime = DateTime.MinValue;
			_appointmentWeekdays = null;
			_group = null;
			_interviewer = null;
			_startDate = DateTime.MinValue;
			_endDate = DateTime.MinValue;
			_created = DateTime.MinValue;
			_modified = DateTime.MinValue;
			// Each nullable column is fetched with GetValue and compared to DBNull before the
			// typed getter runs. Because the defaults above are set first, a reused record does
			// not carry a value from an earlier row into a column that is null in this one.
			if (dataReader.GetValue(dataReader.GetOrdinal("CallResult")) != DBNull.Value)
			{
				_callResult = dataReader.GetInt32(dataReader.GetOrdinal("CallResult"));
			}

			_nrOfCalls = dataReader.GetInt32(dataReader.GetOrdinal("NrOfCalls"));

			if (dataReader.GetValue(dataReader.GetOrdinal("AppointmentType")) != DBNull.Value)
			{
				_appointmentType = dataReader.GetInt32(dataReader.GetOrdinal("AppointmentType"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("AppointmentStartDate")) != DBNull.Value)
			{
				_appointmentStartDate = dataReader.GetDateTime(dataReader.GetOrdinal("AppointmentStartDate"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("AppointmentStartTime")) != DBNull.Value)
			{
				_appointmentStartTime = dataReader.GetDateTime(dataReader.GetOrdinal("AppointmentStartTime"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("AppointmentEndDate")) != DBNull.Value)
			{
				_appointmentEndDate = dataReader.GetDateTime(dataReader.GetOrdinal("AppointmentEndDate"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("AppointmentEndTime")) != DBNull.Value)
			{
				_appointmentEndTime = dataReader.GetDateTime(dataReader.GetOrdinal("AppointmentEndTime"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("AppointmentWeekDays")) != DBNull.Value)
			{
				_appointmentWeekdays = dataReader.GetString(dataReader.GetOrdinal("AppointmentWeekDays"));
			}

			_timeZone = dataReader.GetString(dataReader.GetOrdinal("TimeZone"));

			if (dataReader.GetValue(dataReader.GetOrdinal("GroupName")) != DBNull.Value)
			{
				_group = dataReader.GetString(dataReader.GetOrdinal("GroupName"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("Interviewer")) != DBNull.Value)
			{
				_interviewer = dataReader.GetString(dataReader.GetOrdinal("Interviewer"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("StartDate")) != DBNull.Value)
			{
				_startDate = dataReader.GetDateTime(dataReader.GetOrdinal("StartDate"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("EndDate")) != DBNull.Value)
			{
				_endDate = dataReader.GetDateTime(dataReader.GetOrdinal("EndDate"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("Created")) != DBNull.Value)
			{
				_created = dataReader.GetDateTime(dataReader.GetOrdinal("Created"));
			}

			if (dataReader.GetValue(dataReader.GetOrdinal("Modified")) != DBNull.Value)
			{
				_modified = dataReader.GetDateTime(dataReader.GetOrdinal("Modified"));
			}

			// The reader path never collects extra columns, so this only clears the dictionary and
			// drops anything an earlier DataRow Init stored there.
			_unknownData = new Dictionary<string, object>();
		}

		/// <summary>
		/// Unlike the reader overload, this one does not reset fields first. A field whose column
		/// is absent from the row's table keeps the value it held before, which is the type default
		/// on a new instance.
		/// </summary>
		public void Init(DataRow dataRow)
		{
			_unknownData = new Dictionary<string, object>();

			// ItemArray lists values in the same order as Table.Columns, so the counter i pairs
			// each column with its own value.
			var columns = dataRow.Table.Columns;
			var values = dataRow.ItemArray;

			var i = 0;
			foreach (DataColumn column in columns)
			{
				var value = values[i++];
				// Column names are matched exactly and case-sensitively: a column named
				// instrumentid falls to the default branch and lands in the extra-column
				// dictionary.
				switch (column.ColumnName)
				{
					case "InstrumentId":
						// A Guid is taken as is. A string that does not parse leaves Guid.Empty,
						// because TryParse writes its out argument on failure. Any other value,
						// such as DBNull, also gives Guid.Empty.
						if (value is Guid)
						{
							_instrumentId = (Guid)value;
						}
						else if (value is string)
						{
							Guid.TryParse((string)value, out _instrumentId);
						}
						else
						{
							_instrumentId = Guid.Empty;
						}
						break;
					case "PrimaryKeyValue":
						// Any non-string value, DBNull included, becomes null. The same rule holds
						// for the weekday, time zone, group and interviewer columns below.
						_primaryKeyValue = value is string ? (string)value : null;
						break;
					case "FilterResult":
						// Only short, int and long count as numbers here. A long outside the int
						// range makes Convert.ToInt32 throw an OverflowException, while types such
						// as decimal or byte fall to the else branch and give 0. A string "7"
						// gives 7, and an unparsable string gives 0. The next three integer
						// columns follow the same pattern.
						if (value is short || value is int || value is Int64)
						{
							_filterResult = Convert.ToInt32(value);
						}
						else if (value is string)
						{
							int.TryParse((string)value, out _filterResult);
						}
						else
						{
							_filterResult = 0;
						}
						break;
					case "CallResult":
						if (value is short || value is int || value is Int64)
						{
							_callResult = Convert.ToInt32(value);
						}
						else if (value is string)
						{
							int.TryParse((string)value, out _callResult);
						}
						else
						{
							_callResult = 0;
						}
						break;
					case "NrOfCalls":
						if (value is short || value is int || value is Int64)
						{
							_nrOfCalls = Convert.ToInt32(value);
						}
						else if (value is string)
						{
							int.TryParse((string)value, out _nrOfCalls);
						}
						else
						{
							_nrOfCalls = 0;
						}
						break;
					case "AppointmentType":
						if (value is short || value is int || value is Int64)
						{
							_appointmentType = Convert.ToInt32(value);
						}
						else if (value is string)
						{
							int.TryParse((string)value, out _appointmentType);
						}
						else
						{
							_appointmentType = 0;
						}
						break;
					case "AppointmentStartDate":
						// DateTime values are taken as is. Strings go through DateTime.TryParse
						// with the current culture and give DateTime.MinValue when they do not
						// parse. Anything else, such as DBNull, gets the value set in the else
						// branch.
						if (value is DateTime)
						{
							_appointmentStartDate = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _appointmentStartDate);
						}
						else
						{
							_appointmentStartDate = DateTime.MinValue;
						}
						break;
					case "AppointmentStartTime":
						if (value is DateTime)
						{
							_appointmentStartTime = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _appointmentStartTime);
						}
						else
						{
							_appointmentStartTime = DateTime.MinValue;
						}
						break;
					case "AppointmentEndDate":
						if (value is DateTime)
						{
							_appointmentEndDate = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _appointmentEndDate);
						}
						else
						{
							// For this column and for AppointmentEndTime, EndDate, Created and
							// Modified, the fallback for a value that is neither a date nor a
							// string is DateTime.MaxValue. The start-side columns fall back to
							// MinValue, and the reader overload uses MinValue for every null date.
							// So here DBNull gives MaxValue, but an unparsable string gives
							// MinValue.
							_appointmentEndDate = DateTime.MaxValue;
						}
						break;
					case "AppointmentEndTime":
						if (value is DateTime)
						{
							_appointmentEndTime = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _appointmentEndTime);
						}
						else
						{
							_appointmentEndTime = DateTime.MaxValue;
						}
						break;
					case "AppointmentWeekDays":
						_appointmentWeekdays = value is string ? (string)value : null;
						break;
					case "TimeZone":
						_timeZone = value is string ? (string)value : null;
						break;
					case "GroupName":
						_group = value is string ? (string)value : null;
						break;
					case "Interviewer":
						_interviewer = value is string ? (string)value : null;
						break;
					case "StartDate":
						if (value is DateTime)
						{
							_startDate = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _startDate);
						}
						else
						{
							_startDate = DateTime.MinValue;
						}
						break;
					case "EndDate":
						if (value is DateTime)
						{
							_endDate = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _endDate);
						}
						else
						{
							_endDate = DateTime.MaxValue;
						}
						break;
					case "Created":
						if (value is DateTime)
						{
							_created = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _created);
						}
						else
						{
							_created = DateTime.MaxValue;
						}
						break;
					case "Modified":
						if (value is DateTime)
						{
							_modified = (DateTime)value;
						}
						else if (value is string)
						{
							DateTime.TryParse((string)value, out _modified);
						}
						else
						{
							_modified = DateTime.MaxValue;
						}
						break;
					// Any other column is kept under its name with its raw value, DBNull included.
					default:
						_unknownData.Add(column.ColumnName, value);
						break;
				}
			}
		}

		/// <summary>
		/// Each property and its Get method read and write the same field. No setter validates or
		/// converts its input.
		/// </summary>
		public Guid InstrumentId
		{
			get
			{
				return _instrumentId;
			}
			set
			{
				_instrumentId = value;
			}
		}

		public Guid GetInstrumentId()
		{
			return _instrumentId;
		}

		public string PrimaryKeyValue
		{
			get
			{
				return _primaryKeyValue;
			}
			set
			{
				_primaryKeyValue = value;
			}
		}

		public string GetPrimaryKeyValue()
		{
			return _primaryKeyValue;
		}

		public int FilterResult
		{
			get
			{
				return _filterResult;
			}
			set
			{
				_filterResult = value;
			}
		}

		public int GetFilterResult()
		{
			return _filterResult;
		}

		public int CallResult
		{
			get
			{
				return _callResult;
			}
			set
			{
				_callResult = value;
			}
		}

		public int GetCallResult()
		{
			return _callResult;
		}

		public int NrOfCalls
		{
			get
			{
				return _nrOfCalls;
			}
			set
			{
				_nrOfCalls = value;
			}
		}

		public int GetNrOfCalls()
		{
			return _nrOfCalls;
		}

		public int AppointmentType
		{
			get
			{
				return _appointmentType;
			}
			set
			{
				_appointmentType = value;
			}
		}

		 /// <summary>
		 /// This method is implemented explicitly, so it can be called only through an
		 /// ICaseInfoRecord reference and not on a CaseInfoRecord variable, where the
		 /// AppointmentType property gives the same value.
		 /// </summary>
		 int ICaseInfoRecord.GetAppointmentType()
		{
			return _appointmentType;
		}

		public DateTime AppointmentStartDate
		{
			get
			{
				return _appointmentStartDate;
			}
			set
			{
				_appointmentStartDate = value;
			}
		}

		public DateTime GetAppointmentStartDate()
		{
			return _appointmentStartDate;
		}

		public DateTime AppointmentStartTime
		{
			get
			{
				return _appointmentStartTime;
			}
			set
			{
				_appointmentStartTime = value;
			}
		}

		public DateTime GetAppointmentStartTime()
		{
			return _appointmentStartTime;
		}

		public DateTime AppointmentEndDate
		{
			get
			{
				return _appointmentEndDate;
			}
			set
			{
				_appointmentEndDate = value;
			}
		}

		public DateTime GetAppointmentEndDate()
		{
			return _appointmentEndDate;
		}

		public DateTime AppointmentEndTime
		{
			get
			{
				return _appointmentEndTime;
			}
			set
			{
				_appointmentEndTime = value;
			}
		}

		public DateTime GetAppointmentEndTime()
		{
			return _appointmentEndTime;
		}

		public string AppointmentWeekdays
		{
			get
			{
				return _appointmentWeekdays;
			}
			set
			{
				_appointmentWeekdays = value;
			}
		}

		public string GetAppointmentWeekdays()
		{
			return _appointmentWeekdays;
		}

		public string TimeZone
		{
			get
			{
				return _timeZone;
			}
			set
			{
				_timeZone = value;
			}
		}

		public string GetTimeZone()
		{
			return _timeZone;
		}

		public string Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
			}
		}

		public string GetGroup()
		{
			return _group;
		}

		public string Interviewer
		{
			get
			{
				return _interviewer;
			}
			set
			{
				_interviewer = value;
			}
		}

		public string GetInterviewer()
		{
			return _interviewer;
		}

		public DateTime StartDate
		{
			get
			{
				return _startDate;
			}
			set
			{
				_startDate = value;
			}
		}

		 /// <summary>
		 /// This is an explicit interface member like GetAppointmentType; on a CaseInfoRecord
		 /// variable the StartDate property returns the same field.
		 /// </summary>
		 DateTime ICaseInfoRecord.GetStartDate()
		{
			return _startDate;
		}

		public DateTime EndDate
		{
			get
			{
				return _endDate;
			}
			set
			{
				_endDate = value;
			}
		}

		 /// <summary>
		 /// This is an explicit interface member; on a CaseInfoRecord variable the EndDate property
		 /// returns the same field.
		 /// </summary>
		 DateTime ICaseInfoRecord.GetEndDate()
		{
			return _endDate;
		}

		/// <summary>
		/// After a DataRow Init with a value that is neither a date nor a string, Created can hold
		/// DateTime.MaxValue. After a reader Init with a null column it holds MinValue. Code
		/// comparing these timestamps can therefore meet either extreme, and the same holds for
		/// Modified.
		/// </summary>
		public DateTime Created
		{
			get
			{
				return _created;
			}
			set
			{
				_created = value;
			}
		}

		public DateTime GetCreated()
		{
			return _created;
		}

		public DateTime Modified
		{
			get
			{
				return _modified;
			}
			set
			{
				_modified = value;
			}
		}

		public DateTime GetModified()
		{
			return _modified;
		}
	}
}
