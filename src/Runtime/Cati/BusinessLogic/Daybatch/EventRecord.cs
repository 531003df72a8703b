namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch {
  
using System;
using System.Data;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Cati;

using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using ICatiSpecification = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.ICatiSpecification;


  [Serializable]
public  class EventRecord : IEventRecord
  {
    #region private fields

    /// <summary>
    /// The Id of the log
    /// </summary>
    private long _logId;

    /// <summary>
    /// Date and Time of the event
    /// </summary>
    private DateTime _logDate;

    /// <summary>
    /// Type of log/event (ServiceEvent.LogEvent|ClientMessage|ClientAction|SessionMessage|RoutingMessage|TransferActions)
    /// </summary>
    private int _eventType;

  
    /// <summary>
    /// Action performed by the system like Close. Open, Transfer...
    /// </summary>
    private string _actionType;

    /// <summary>
    /// if action succeeded
    /// </summary>
    private bool _actionSucceeded;

    /// <summary>
    /// ID of the Survey
    /// </summary>
    private Guid _instrumentId;

    /// <summary>
    /// Primary key
    /// </summary>
    private string _primaryKeyValue;

    /// <summary>
    /// The status of the case after the Action has occured
    /// </summary>
    private int _status;

    /// <summary>
    /// The status of the case before the Action has occured
    /// </summary>
    private int _previousStatus;

    /// <summary>
    /// 1. Interviewer who has performed the Action in the case
    /// 2. Interviewer who initiated the login 
    /// 3. Interviewer who unlocked the case    
    /// </summary>
    private string _interviewer;

    /// <summary>
    /// Message related to the Action performed
    /// </summary>
    private string _message;

    private ICatiSpecification Specification { get; set; }


    Dictionary<string, object> _unknownData = new Dictionary<string, object>();


    #endregion

    #region constructors
    /// <summary>
    /// default constructor
    /// </summary>
    public EventRecord()
    {
    }

    #endregion


    #region Implement the IPersistable interface


    #region Init from data
    /// <summary>
    /// Populate the object from a data row (IDataReader)
    /// </summary>
    /// <param name="dataReader">The database IDataReader to populate the object with</param>
    public  void Init(IDataReader dataReader)
    {
      // Each Init call starts a fresh dictionary, so columns from an earlier row are never carried
      // over when a record is reused.
      _unknownData = new Dictionary<string, object>();
        
      // InstrumentId is read as a string and parsed, so a null column makes GetString throw and a
      // malformed value makes Guid.Parse throw; a failing row leaves the record partly populated.
      _instrumentId = Guid.Parse(dataReader.GetString(dataReader.GetOrdinal("InstrumentId")));
      // Id is required here: GetInt64 throws on DBNull, unlike the guarded LogDate,
      // PreviousStatus, Status and Interviewer columns.
      _logId = dataReader.GetInt64(dataReader.GetOrdinal("Id"));
      
      // When LogDate is DBNull the field keeps whatever it held before, which is DateTime.MinValue
      // on a new record but the prior value on a reused one.
      if (dataReader.GetValue(dataReader.GetOrdinal("LogDate")) != DBNull.Value)
        _logDate = dataReader.GetDateTime(dataReader.GetOrdinal("LogDate"));
      
      _eventType = dataReader.GetInt32(dataReader.GetOrdinal("EventType"));
      _actionType = dataReader.GetString(dataReader.GetOrdinal("Action"));
      // ActionSucceeded is stored as an integer, and any non-zero value becomes true, so 0 gives
      // false and 1 or 2 give true.
      _actionSucceeded = Convert.ToBoolean(dataReader.GetInt32(dataReader.GetOrdinal("ActionSucceeded")));
      
      _primaryKeyValue = dataReader.GetString(dataReader.GetOrdinal("PrimaryKeyValue"));

      // PreviousStatus and Status are only assigned when present, so a null column leaves the
      // earlier value rather than resetting it to 0 as the DataRow overload does.
      if (dataReader.GetValue(dataReader.GetOrdinal("PreviousStatus")) != DBNull.Value)
        _previousStatus = dataReader.GetInt32(dataReader.GetOrdinal("PreviousStatus"));
    
      if (dataReader.GetValue(dataReader.GetOrdinal("Status")) != DBNull.Value)
        _status = dataReader.GetInt32(dataReader.GetOrdinal("Status"));

      if (dataReader.GetValue(dataReader.GetOrdinal("Interviewer")) != DBNull.Value)
        _interviewer = dataReader.GetString(dataReader.GetOrdinal("Interviewer"));
      // Message has no DBNull guard, so a null Message column makes GetString throw.
      _message = dataReader.GetString(dataReader.GetOrdinal("Message"));

    }

    #endregion


    #region Init from dataRow
    /// <summary>
    /// Populate the object from a data row (implementation of IPersistable)
    /// </summary>
    /// <param name="dataRow">The database DataRow to populate the object with</param>
    public  void Init(DataRow dataRow)
    {
      // The DataRow overload resets each known field explicitly when its value has an unexpected
      // type, so a reused record does not keep stale values for columns present in the row.
      _unknownData = new Dictionary<string, object>();
      
      DataColumnCollection columns = dataRow.Table.Columns;
      // ItemArray is in column order, which is why the values are indexed by a running counter
      // alongside the column loop instead of by name.
      object[] values = dataRow.ItemArray;
      int cnt = 0;
      foreach (DataColumn column in columns)
      {
        var value = values[cnt++];
        
        switch (column.ColumnName)
        {
          case "InstrumentId":
            // A DBNull value matches no type test and falls to Guid.Empty; a string that fails to
            // parse also leaves Guid.Empty because TryParse writes the default on failure.
            if (value is Guid)
              _instrumentId = (Guid)value;
            else if (value is string)
              Guid.TryParse((string)value, out _instrumentId);
            else _instrumentId = Guid.Empty;
            break;
          case "Id":
            // int and long are both accepted because providers may return the Id column as either
            // width; the Int64 test is the same type as long.
            if (value is long || value is int || value is Int64)
              _logId = Convert.ToInt64(value);
            else if (value is string)
              long.TryParse((string)value, out _logId);
            else _logId = 0;
            break;
          case "LogDate":
            if (value is DateTime)
              _logDate = (DateTime)value;
            else if (value is string)
              DateTime.TryParse((string)value, out _logDate);
            else _logDate = DateTime.MinValue;
            break;
          case "EventType":
            if (value is int || value is Int32 || value is Int64)
              _eventType = Convert.ToInt32(value);
            else if (value is string)
              int.TryParse((string)value, out _eventType);
            else _eventType = 0;
            break;
          case "Action":
            if (value is string)
              _actionType = (string)value;
            else _actionType = null;
            break;
          case "ActionSucceeded":
            // A real bool, an integer (any non-zero value is true, as in the IDataReader overload)
            // or the strings "True"/"False" are understood here.
            if (value is bool)
              _actionSucceeded = (bool)value;
            else if (value is int || value is long || value is short || value is byte)
              _actionSucceeded = Convert.ToBoolean(value);
            else if (value is string)
              Boolean.TryParse((string)value, out _actionSucceeded);
            else _actionSucceeded = false;
            break;
          case "PrimaryKeyValue":
            if (value is string)
              _primaryKeyValue = (string)value;
            else _primaryKeyValue = null;
            break;
          case "PreviousStatus":
            // Status values stored as strings are not parsed and become 0.
            if (value is int || value is Int32 || value is Int64)
              _previousStatus = Convert.ToInt32(value);
            else _previousStatus = 0;
            break;
          case "Status":
            if (value is int || value is Int32 || value is Int64)
              _status = Convert.ToInt32(value);
            else _status = 0;
            break;
          case "Interviewer":
            if (value is string)
              _interviewer = (string)value;
            else _interviewer = null;
            break;
          case "Message":
            if (value is string)
              _message = (string)value;
            else _message = null;
            break;

          // Context object (Guid) - EventLog (int DiffType), CaseInfo (?), Login (?), 'RoundGuid' (Guid), RoundName
          case "ContextObject":   
          case "DiffType":
          case "RoundGuid":
          case "RoundName":
          default:
            // Save the unknown data for completeness 
            _unknownData.Add(column.ColumnName,value);
            break;
        }
      }
    }

    #endregion

    #endregion // IPersistable


    #region Properties

    /// <summary>
    /// Gets or sets the Id of the log. No need to clone this member
    /// </summary>
    public long LogId
    {
      get  { return _logId; }
      set  { _logId = value; }
    }

    /// <summary>
    /// implement the GetLogId method of IEventRecord interface. 
    /// </summary>
    /// <returns>The Id of the log</returns>
    public long GetLogId()
    { 
      return _logId;
    }

    /// <summary>
    /// Gets or sets the date of the action (LogDate column in AuditTrail)
    /// </summary>
    public DateTime LogDate 
    { 
      get { return _logDate;  }
      set { _logDate = value;  }
    }

    /// <summary>
    /// Gets the log date. This date is used to determine how long ago an event occured, and when its time to archive the event (LogDate column in AuditTrail table)
    /// </summary>
    public DateTime GetLogDate()
    {
      return _logDate;
    }

    /// <summary>
    /// Gets or sets the eventType (ServiceEvent.LogEvent|ClientMessage|ClientAction|SessionMessage|RoutingMessage|TransferActions)
    /// </summary>
    public int EventType
    {
      get  { return _eventType;  }
      set  { _eventType = value;  }
    }

    /// <summary>
    /// Gets the eventType. This field is used by the filter methods to determine whether to include a given event in the returnset or not (evenType column in auditrail table)
    /// </summary>
    /// <returns>The EventType</returns>
    public int GetEventType()
    {
      return _eventType;
    }

    /// <summary>
    /// Gets or sets the action type (Open/Close/preloads etc)
    /// </summary>
    public string ActionType
    {
      get  { return _actionType; }
      set  { _actionType = value; }
    }

    /// <summary>
    /// Gets the action type. This field is used by the filter methods to determine whether to include a given event in the returnset or not (Action column in AuditTrail)
    /// </summary>
    /// <returns>The Event Action</returns>
    public string GetActionType()
    {
      return _actionType;
    }

    /// <summary>
    /// Gets or sets whether the action was succesfull or not
    /// </summary>
    public bool ActionSucceeded 
    {
      get  { return _actionSucceeded; }
      set  { _actionSucceeded = value;  }
    }

    /// <summary>
    /// Gets whether the action was succesfull or not
    /// </summary>
    /// <returns>Whether the action succeeded or not</returns>
    public bool GetActionSucceeded()
    {
      return _actionSucceeded;
    }

    /// <summary>
    /// Gets or sets the case's InstrumentID
    /// </summary>
    public Guid InstrumentId
    {
      get  {  return _instrumentId; }
      set  { _instrumentId = value;  }
    }

    /// <summary>
    /// Gets the Id of the instrument the log is related to. This field is used by the filter methods to determine whether to include a given event in the returnset or not (instrumentid column in AuditTrail)
    /// </summary>
    /// <returns>The Id of the instrument which the log is related to</returns>
    public Guid GetInstrumentId()
    {
      return _instrumentId;
    }

    /// <summary>
    /// Gets or sets the case primary key
    /// </summary>
    public string PrimaryKeyValue
    {
      get  {  return _primaryKeyValue;  }
      set  { _primaryKeyValue = value; }
    }

    /// <summary>
    /// Gets the primary key value of the case the log is related to. This field is used by the filter methods to determine whether to include a given event in the returnset or not (PrimaryKeyValue column in AuditTrail)
    /// </summary>
    /// <returns>The primary key value (example: "3031525") of the case which the log is related to</returns>
    public string GetPrimaryKeyValue()
    {
      return _primaryKeyValue;
    }

    public int Status 
    { 
      get 
      {
        return _status;
      }
      set
      {
        _status = value;
      }
    }

    public int PreviousStatus
    {
      get 
      {
        return _previousStatus;
      }
      set
      {
        _previousStatus = value; 
      }
    }

    public int GetStatus()
    { 
      return _status;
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

    /// <summary>
    /// Gets the interviewer. This field is used by the filter methods to determine whether to include a given event in the returnset or not (Interviewer column in AuditTrail table)
    /// </summary>
    /// <returns> The name of the interviewer</returns>
    public string GetInterviewer()
    {
      return _interviewer;
    }

    public string Message 
    { 
      get 
      {
        return _message;
      }
      set
      {
        _message = value;
      }
    }

    /// <summary>
    /// Gets message (related to the case). This field is used by the filter methods to determine whether to include a given event in the returnset or not (Message column in AuditTrail table)
    /// </summary>
    /// <returns> The message.</returns>
    public string GetMessage()
    {
      return _message;
    }

    #endregion // Properties
  }
  
}
