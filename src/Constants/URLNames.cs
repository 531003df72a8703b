/*
 * Gathers string constants for names such as host, server park, port, credentials, instrument,
 * layout, language and record settings, so each name is spelled in one place. Each value matches
 * its member name exactly, for example RunOffline holds "RunOffline", so renaming a member without
 * changing its value leaves the string unchanged. As const fields, the values are compiled into
 * the code that uses them.
 */
using System;
namespace PritaNor.Blaise.Constants 
{
    public static class URLNames
    { 
        public const String AppName = "Blaise";
        public const String Settings = "Settings";
        public const String Host = "Host";
        public const String ServerPark = "ServerPark";
        public const String Port = "Port";
        public const String UserName = "UserName";
        public const String Password = "Password";
        public const String RunOffline = "RunOffline";
        public const String InstrumentId = "InstrumentId";
        public const String InstrumentName = "InstrumentName";
        public const String Fields = "Fields";
        public const String KeyValue = "KeyValue";
        public const String RunMode = "RunMode";
        public const String AssignMode = "AssignMode";
        public const String LayoutSet = "LayoutSet";
        public const String LayoutSetGroup = "LayoutSetGroup";
        public const String DataEntrySettings = "DataEntrySettings";
        public const String StartParallel = "StartParallel";
        public const String Language = "Language";
        public const String RecordFilter = "RecordFilter";
        public const String OverwriteExisting = "OverwriteExisting";
        public const String DeleteAfterUpload = "DeleteAfterUpload";
        public const String RecordData = "RecordData";
    }
}
