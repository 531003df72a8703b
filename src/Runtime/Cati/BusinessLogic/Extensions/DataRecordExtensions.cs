/*
 * Does the same null-on-failure lookup as the block field version, but against a data record
 * through TryGetField, so a missing field gives null without going through the exception path.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions
{
    public static class DataRecordExtensions
    {
        public static T GetFieldValue<T>(this IDataRecord dataRecord, string fieldName) where T : class
        {
            try
            {
               
                IField field;
                
                if (dataRecord.TryGetField(fieldName, out field))
                {
                    // A field that is not a data field, or one whose value is null, falls through
                    // to the null result; a value of the wrong type also gives null through the as
                    // cast.
                    if (field is IDataField dataField && dataField.Value != null)
                    {
                        return dataField.Value as T;
                    }
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write($@"Error while trying to get datarecord value for field {
                        fieldName
                    }. Exception: {ex}");

            }

            return null;
        }
    }
}
