/*
 * Reads a typed value from a named child of a block field, returning null instead of throwing when
 * the lookup fails; any exception is written to the trace and swallowed.
 */
using System;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Extensions
{
    public static class BlockFieldExtensions
    {
        public static T GetFieldValue<T>(this IBlockField blockField,string fieldName) where T : class
        {
            try
            {
                var dataField = blockField.GetField(fieldName) as IDataField;

                if (dataField != null)
                {
                    // A stored value of a type other than T gives null through the as cast, not an
                    // exception.
                    return dataField.Value as T;
                }

            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write($@"Error while trying to get blockfield value for field {
                        fieldName
                    }. Exception: {ex}");
            }

            return null;
        }
    }
}
