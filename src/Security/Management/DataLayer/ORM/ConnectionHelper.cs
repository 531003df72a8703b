/*
 * Maps database rows onto objects of T by reflection, taking the table name from T's class name
 * and filling each public property from the column of the same name. GetObjects and GetObject
 * build a SELECT * through the connection's command builder, optionally filtered, and pass each
 * row read to Map, while GetCount counts Id on the same table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using PritaNor.Blaise.Data.DAL;


namespace PritaNor.Blaise.Security.Management.DataLayer.ORM
{
    public static class ConnectionHelper<T>
    {
        public static T Map(IDataReader reader)
        {
            //construct class and fetch all its properties

            ConstructorInfo constructor = typeof(T).GetConstructor(new Type[0]);
            PropertyInfo[] properties = typeof(T).GetProperties();

            // If T has no public parameterless constructor, constructor is null and this call
            // throws.
            T result = (T)constructor.Invoke(null);
            // get value for every properties
            foreach (PropertyInfo property in properties)
            {
                int ordinal = reader.GetOrdinal(property.Name);
                if (ordinal >= 0)
                {
                    // Database NULLs are stored as null rather than as DBNull.Value.
                    if (!reader.IsDBNull(ordinal))
                    {
                        // The column value must already suit the property type, since SetValue
                        // does not convert it.
                        property.SetValue(result, reader[ordinal], null);
                    }
                    else
                    {
                        property.SetValue(result, null, null);
                    }

                }
            }
            return result;
        }
        public static  List<T> GetObjects(ConnectionBase conn)
        {
            // A null condition adds no WHERE clause, so every row of the table is returned.
            return ConnectionHelper<T>.GetObjects(conn, null);
        }

        public static List<T> GetObjects(ConnectionBase conn, ConditionBase where)
        {
            List<T> objects = new List<T>();

            SelectStatementBase select = conn.CommandBuilder.CreateSelect();

            select.From.Add(typeof(T).Name);
            select.Select.AddAsterisk();
            if (where != null)
            {
                select.Where.And(where);
            }


            // The using block closes the reader even if Map throws partway through the rows.
            using (IDataReader reader = conn.ExecuteDataReader(select, false))
            {
                while (reader.Read())
                {
                    T obj =
                        ConnectionHelper<T>.Map(reader);

                    objects.Add(obj);


                }

            }
            return objects;
        }

        public static T GetObject(ConnectionBase conn, ConditionBase where)
        {
            T result = default(T);
            SelectStatementBase select = conn.CommandBuilder.CreateSelect();

            select.From.Add(typeof(T).Name);
            select.Select.AddAsterisk();
            select.Where.And(where);


            using (IDataReader reader = conn.ExecuteDataReader(select, false))
            {
                // Only the first row is mapped, and with no rows the result stays default(T), such
                // as null for a class.
                if (reader.Read())
                {
                    result = ConnectionHelper<T>.Map(reader);
                }
            }
            return result;
        }

        public static  long GetCount(ConnectionBase conn)
        {
            SelectStatementBase select = conn.CommandBuilder.CreateSelect();

            select.From.Add(typeof(T).Name);
            select.Select.Add(new Function(FunctionTypeEnum.COUNT), "Id");

            // The unboxing cast succeeds only if the provider returns the count as a boxed Int64.
            return (Int64)conn.ExecuteScalar(select, false);
        }
    }


}
