/*
 * Event data for an admin load (remote server, survey list, or an error) and for a selected record
 * given as field names alongside matching data values.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Shared.App
{
    

    public class AdminLogicLoadEventArgs : EventArgs
    {
        public RemoteServer RemoteServer { get; set; }
        public List<SurveyInfo> Surveys { get; set; }

        public Exception Error { get; set; }
       
    }

    public class SelectRecordEventArgs : EventArgs
    {
       public IEnumerable<string> FieldNames { get; set; }
       public IEnumerable<IDataValue> Values { get; set; }

    }
}
