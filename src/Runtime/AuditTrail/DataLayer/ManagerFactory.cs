/*
 * Opens an audit-trail store from a file path, either directly as an SQLite database or through a
 * GeneralDataInterface definition that supplies the connection and table mappings. The constructor
 * prepares the event and session tables once per connection string per process, keeping track in a
 * static list. The manager properties then lazily create one EventInfoManager and one
 * SessionInfoManager, which share this factory's connection and objects creator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.GeneralDataInterface;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class ManagerFactory:IManagerFactory
    {
        /// <summary>
        /// True when the file did not exist at construction; CheckTables then creates the tables
        /// without inspecting the schema.
        /// </summary>
        bool _isnew;
        string _connectionString;
        ConnectionBase _connection;
        
        EventInfoManager _eventInfoManager;
        SessionInfoManager _sessionInfoManager;
        
        /// <summary>
        /// Connection strings whose tables have already been checked in this process; the list is
        /// shared by all factories and also serves as the lock object.
        /// </summary>
        static List<string> Initialized;
        
        PritaNor.Blaise.Data.GeneralDataInterface.GeneralDataInterface _generalDataInterface;
        AuditTrailDatabaseObjectsCreator _databaseObjectsCreator;

        static ManagerFactory()
        {
            Initialized = new List<String>();
        }

        public ManagerFactory(string filename, bool isGeneralDataInterface = false )
        {
            _connectionString = String.Format("data source={0}", filename);
            _isnew = !File.Exists(filename);
            if (!isGeneralDataInterface)
            {
                _connection = new SQLiteConnection(_connectionString, false);
                _databaseObjectsCreator = new AuditTrailDatabaseObjectsCreator();
            }
            else
            {
                _generalDataInterface = GeneralDataInterfaceFactory.LoadFromFile(filename, null, false);
                _connection = DataInterfaceBase.CreateConnection(((DataInterfaceBase)_generalDataInterface).ConnectionInfo);
                _databaseObjectsCreator = new AuditTrailDatabaseObjectsCreator(_generalDataInterface.TableMappings);
            }
            
            var key = _connectionString;
            if (!Initialized.Contains(key))
            {
                lock (Initialized)
                {
                    // Checked again under the lock, so two factories built at once for the same
                    // file do not both run the table checks.
                    if (!Initialized.Contains(key))
                    {
                        try
                        {
                            // The connection is open only for the duration of the table checks.
                            _connection.OpenConnection();

                            DataLayer.EventInfoManager.CheckTables(_connection, _isnew, _databaseObjectsCreator);
                            DataLayer.SessionInfoManager.CheckTables(_connection, _isnew, isGeneralDataInterface, _databaseObjectsCreator);
                        }
                        finally
                        {
                            // The key is recorded even when a check throws, so later factories do
                            // not repeat the check for that file; the connection is closed either
                            // way.
                            Initialized.Add(key);

                            _connection.CloseConnection();
                        }
                    }
                    
                }

            }
        }

        public IEventInfoManager EventInfoManager
        {
            get
            {
                // Created on first access and reused afterwards; it gets the same connection as
                // the session manager.
                if (_eventInfoManager == null)
                {
                    _eventInfoManager = new DataLayer.EventInfoManager(_connection, _isnew, _databaseObjectsCreator);
                }
                return _eventInfoManager;
            }
        }

        public ISessionInfoManager SessionInfoManager
        {
            get 
            {
                if (_sessionInfoManager == null)
                {
                    _sessionInfoManager = new DataLayer.SessionInfoManager(_connection, _isnew, _databaseObjectsCreator);
                }
                return _sessionInfoManager;
            }
        }

    }
}
