using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Runtime.Configuration.DataLayer
{
    /// <summary>
    /// Variation of the entity framework
    ///
    /// This static class is used to handle all Database Select statements
    /// It uses ado.net to communicate with the database.
    /// 
    /// It is possible to create objects.
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    public static class ConnectionHelper<T>
    {
        /// <summary>
        /// Maps the specified IDataReader reader to a T object for each column in the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>T filled with data</returns>
        static public T Map(IDataReader reader)
        {
            //pre-process the fields and properties (from the POCO object)

            //get the constructor info for T
            ConstructorInfo ctor = typeof(T).GetConstructor(new Type[] { });

            //get the properties for T
            PropertyInfo[] properties = typeof(T).GetProperties();

            //invoke the constructor to get an instance of T
            var result = (T)ctor.Invoke(null);

            //cycle through all properties of T and set their value based on the value of the reader
            foreach (PropertyInfo property in properties)
            {
                // Every public property must have a matching column, or GetOrdinal throws; the
                // property name is the column name.
                int ordinal = reader.GetOrdinal(property.Name);
                if (!reader.IsDBNull(ordinal))
                {
                    // The raw column value is assigned with no conversion, so its runtime type
                    // must already fit the property type.
                    property.SetValue(result, reader[ordinal], null);
                }
                else
                {
                    // Database NULL becomes null, which only works for reference-type or nullable
                    // properties.
                    property.SetValue(result, null, null);
                }
            }         

            return result;
        }

        /// <summary>
        /// Make a T of every row in the DataReader
        /// </summary>
        /// <param name="conn">The connection</param>
        /// <returns>List of T's</returns>
        static public List<T> GetObjects(ConnectionBase conn)
        {
            var objects = new List<T>();

            // The table name is the type name of T, so T must be named after its table.
            SelectStatementBase select = conn.CommandBuilder.CreateSelect();
            select.From.Add(typeof(T).Name);
            select.Select.AddAsterisk();

            using (var reader = conn.ExecuteDataReader(select, true))
            {
                while (reader.Read())
                {
                    var obj = Map(reader);
                    objects.Add(obj);
                }
            }

            return objects;
        }

        /// <summary>
        /// Reads a single column as a list of strings; a NULL value in that column makes GetString
        /// fail.
        /// </summary>
        static public List<string> GetFieldFromObjects(ConnectionBase conn, string columnName)
        {
            var objects = new List<string>();

            SelectStatementBase select = conn.CommandBuilder.CreateSelect();
            select.From.Add(typeof(T).Name);
            select.Select.Add(columnName);

            using (var reader = conn.ExecuteDataReader(select, true))
            {
                while (reader.Read())
                {
                    // Index 0 is the only column selected just above.
                    var obj = reader.GetString(0);
                    objects.Add(obj);
                }
            }

            return objects;
        }

        /// <summary>
        /// Makes a T of the first row found by conn.CommandBuilder.CreateSelect on table typeof(T).name with given condition
        /// </summary>
        /// <param name="conn">Connection to use</param>
        /// <param name="where">The where.</param>
        /// <returns>T or default(T)</returns>
        static public T GetObject(ConnectionBase conn, ConditionBase where)
        {
            // If no row matches, default(T) is returned, which is null for class types.
            T result = default(T);

            SelectStatementBase select = conn.CommandBuilder.CreateSelect();
            select.From.Add(typeof(T).Name);
            select.Select.AddAsterisk();
            select.Where.And(where);

            using (var reader = conn.ExecuteDataReader(select, true))
            {
                // Only the first row is mapped; any other matching rows are ignored.
                if (reader.Read())
                {
                    result = Map(reader);
                }
            }

            return result;
        }

        /// <summary>
        /// Make a T of every row in the DataReader that contains the specified where
        /// </summary>
        /// <param name="conn">The connection</param>
        /// <param name="where">The where.</param>
        /// <returns>List of T's</returns>
        static public List<T> GetObjects(ConnectionBase conn, ConditionBase where)
        {
            var objects = new List<T>();

            SelectStatementBase select = conn.CommandBuilder.CreateSelect();
            select.From.Add(typeof(T).Name);
            select.Select.AddAsterisk();
            select.Where.And(where);

            using (var reader = conn.ExecuteDataReader(select, true))
            {
                while (reader.Read())
                {
                    var obj = Map(reader);
                    objects.Add(obj);
                }
            }                

            return objects;
        }
    }
}
