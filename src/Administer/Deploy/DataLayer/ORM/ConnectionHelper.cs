/*
 * Builds entity objects of type T from database rows by reflection. GetObjects and GetObject build
 * a select on the table named after T, run it through the given connection and pass each row read
 * to Map. Map copies columns to T's public properties by matching names. T therefore needs a
 * parameterless constructor, and every public property needs a column of the same name in the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Administer.Deploy.DataLayer.ORM
{
    public static class ConnectionHelper<T>
    {
        /// <summary>
        /// method to map all properties to a class from a DataReader
        /// </summary>
        public static T Map(IDataReader reader)
        {
            // Looks up the constructor with no parameters; types without one cannot be mapped
            // here.
            ConstructorInfo ctor = typeof(T).GetConstructor(new Type[] { });
            PropertyInfo[] properties = typeof(T).GetProperties();
            T entity = (T)ctor.Invoke(null);
            foreach (PropertyInfo property in properties)
            {
                // GetOrdinal finds the column by the property's name, so a property with no
                // matching column fails the whole map.
                int ord = reader.GetOrdinal(property.Name);
                if (!reader.IsDBNull(ord))
                {
                    if (property.PropertyType == typeof(bool))
                    {
                        // Boolean columns are read with GetBoolean so the value is typed bool
                        // before it is assigned.
                        bool d = reader.GetBoolean(ord);
                        property.SetValue(entity, d, null);
                    }
                    else
                        property.SetValue(entity, reader[ord], null);
                }
                else
                    property.SetValue(entity, null, null);
            }
            return entity;
        }

        /// <summary>
        /// method to get a list of objects
        /// by returning the objects from the select query given
        /// </summary>
        /// <param name="conn">connection object</param>
        public static List<T> GetObjects(ConnectionBase conn)
        {
            List<T> lst = new List<T>();
            SelectStatementBase select = conn.CommandBuilder.CreateSelect();

            // The table name is the type's short name, so class Server reads from table Server.
            select.From.Add(typeof(T).Name);
            select.Select.AddAsterisk();
            using (IDataReader dr = conn.ExecuteDataReader(select, false))
            {
                while (dr.Read())
                {
                    T obj = Map(dr);
                    lst.Add(obj);
                }
            }
            return lst;
        }
        /// <summary>
        /// method to get a specific object by its primary key(s)
        /// </summary>
        public static T GetObject(ConnectionBase conn, ConditionBase where)
        {
            T obj = default(T);
            SelectStatementBase select = conn.CommandBuilder.CreateSelect();

            select.From.Add(typeof(T).Name);
            select.Select.AddAsterisk();
            // The caller's condition is ANDed into the where clause of an unfiltered select on T's
            // table.
            select.Where.And(where);
            using (IDataReader dr = conn.ExecuteDataReader(select, false))
            {
                // Only the first row is mapped; with no rows the result stays default(T), which is
                // null for classes.
                if (dr.Read())
                {
                    obj = Map(dr);
                }
            }
            return obj;
        }
    }
}
