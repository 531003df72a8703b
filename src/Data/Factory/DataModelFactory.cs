/*
 * Static helpers that load a data interface's data model, add trigram keys to a model, and write a
 * model out as source text. The loaders take the model file path from the DataInterface. One
 * loader fetches a prepared model from the CacheContext cache and attaches a meta entity provider;
 * the other reads the raw model through MetaFactory. Failures in either loader come back as
 * ArgumentException carrying the inner message. AddTrigramKey changes the given model and returns
 * a prepared model converted from it. Source output runs SaveSourceFile, then
 * GetDataModelSourceCode, then SaveSourceCode, turning a SimpleDataModel into DATAMODEL …
 * ENDMODEL. text on disk.
 */
using System;
using System.IO;
using System.Text;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Caching;
using FieldDefinition = PritaNor.Blaise.Data.Common.FieldDefinition;
using IKeyDefinition = PritaNor.Blaise.Meta.Model.IKeyDefinition;
using KeyDefinition = PritaNor.Blaise.Data.Common.KeyDefinition;

namespace PritaNor.Blaise.Data.Factory
{
    public class DataModelFactory
    {
        /// <summary>
        /// Gets the prepared data model from the data interface
        /// </summary>
        /// <param name="dataInterface">Data interface containing the datamodel</param>
        /// <returns>Prepared datamodel</returns>
        public static IPreparedDatamodel GetPreparedDataModel(DataInterface dataInterface)
        {
            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned");
            }
            try
            {
                IPreparedDatamodel preparedDatamodel = null;
                // The rooted name is used both for the existence check and as the cache key below,
                // so a relative DataModelFileName is resolved before lookup.
                String filename = dataInterface.GetRootedDataModelFileName();
                if (String.IsNullOrWhiteSpace(filename))
                    throw new ArgumentNullException("Data Model File has not been specified");
                if (!File.Exists(filename))
                    throw new ArgumentNullException(String.Format("Data Model File {0} does not exist", filename));
                preparedDatamodel = CacheContext.CacheInstance.GetMetaEntity(filename) as IPreparedDatamodel;
                // The provider is assigned on every call. An empty or null LibrarySearchPath
                // passes null; otherwise the path is split on semicolons, so "libA;libB" becomes
                // two search entries.
                preparedDatamodel.MetaEntityProvider = CacheContext.GetLocalMetaEntityProvider(filename, null, String.IsNullOrEmpty(dataInterface.LibrarySearchPath) ? null : dataInterface.LibrarySearchPath.Split(';'));
                return preparedDatamodel;
            }
            catch (Exception ex)
            {
                // Every failure, including the ArgumentNullExceptions thrown above, ends up here
                // as an ArgumentException holding only the message text; the original exception
                // object is not passed on.
                throw new ArgumentException(String.Format("Cannot get the prepared datamodel for this DataInterface. The following error occured:\r\n{0}", ex.Message));
            }
        }


        /// <summary>
        /// Gets datamodel from data interface
        /// </summary>
        /// <param name="dataInterface">Data interface containing the datamodel</param>
        /// <returns>Datamodel</returns>
        public static IDataModel GetDataModel(DataInterface dataInterface)
        {
            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned");
            }
            try
            {
                // Unlike the prepared variant, this skips the file-name and existence checks and
                // relies on ReadMetaEntity to fail. The as-cast yields null when the entity read
                // is not an IDataModel.
                return MetaFactory.ReadMetaEntity(dataInterface.GetRootedDataModelFileName()) as IDataModel;
            }
            catch (Exception ex)
            {
                throw new ArgumentException(String.Format("Cannot get DataModel for this DataInterface. The following error occured:\r\n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Creates a data interface file, saves it to a file and prepares it
        /// </summary>
        /// <param name="dataModel">Data model object</param>
        /// <param name="dataInterface">Data interface object</param>
        [System.Obsolete("ETMS: Never used, removed to separate Runtime from Designtime", true)]
        public static void CreateSourceAndSaveToFile(IDataModel dataModel, DataInterface dataInterface)
        {
            if (dataInterface == null)
            {
                throw new ArgumentNullException("DataInterface has not been assigned");
            }
            if (dataModel == null)
            {
                throw new ArgumentNullException("DataModel has not been assigned");
            }
            if (string.IsNullOrWhiteSpace(dataInterface.DataModelFileName))
            {
                throw new ArgumentNullException("Data model file name has not been assigned in the data interface");
            }
            // create filename for datamodel source file
            String fileName = Path.Combine(Path.GetDirectoryName(dataInterface.FileName), Path.GetFileName(dataInterface.DataModelFileName));
            // The source file sits beside the data interface file and takes the model's file name
            // with a .blax extension. For example, FileName "/work/iface.bdix" and
            // DataModelFileName "/meta/people.bin" give "/work/people.blax".
            fileName = Path.ChangeExtension(fileName, ".blax");
            // save source to file
            Common.SimpleDataModel model = Common.SimpleDataModel.Convert2SimpleModel(PreparedDatamodelCreator.Convert(dataModel));
            SaveSourceFile(model, fileName, true);
            // SaveSourceFile writes nothing for a null model, so this check is where a failed
            // conversion surfaces.
            if (!File.Exists(fileName))
            {
                throw new ArgumentException(String.Format("Cannot save data model because the data model source file {0} cannot be found", fileName));
            }
            // prepare file
            PrepareAndSaveDataModel(fileName);
        }

        /// <summary>
        /// The obsolete attribute's error flag makes any call outside obsolete code a compile
        /// error.
        /// </summary>
        [System.Obsolete("ETMS: Use Instrument.Builder.DataModelUtil.PrepareAndSaveDataModel instead", true)]
        public static void PrepareAndSaveDataModel(String sourceFileName, DataInterface dataInterface = null)
        {
        }


        /// <summary>
        /// Adds a trigram key to the datamodel (passed by reference)
        /// </summary>
        /// <param name="dataModel">Datamodel (passed by reference)</param>
        /// <param name="fieldName">Fieldname</param>
        /// <param name="keyName">Name of the key</param>
        /// <returns>IPreparedDatamodel</returns>
        public static IPreparedDatamodel AddTrigramKey(ref IDataModel dataModel, String fieldName, String keyName)
        {
            IPreparedDatamodel preparedatamodel = null;
            if (dataModel != null)
            {
                foreach (IKeyDefinition keydef in dataModel.KeyDefinitions)
                {
                    // Only trigram keys with exactly one field count as duplicates, compared
                    // case-insensitively by field name. A multi-field trigram key that includes
                    // the field does not block the add.
                    if (keydef.KeyStructure == KeyStructure.Trigram && keydef.FieldNames.Count == 1)
                    {
                        foreach (INameExpression nameexpr in keydef.FieldNames)
                        {
                            if (String.Compare(nameexpr.ToString(), fieldName, true) == 0)
                                throw new ArgumentException(String.Format("Cannot add trigram index for field {0}, because there is already a trigram index for this field in the data model", fieldName));
                        }
                    }
                }       
                try
                {
                    // The key is added through the passed model's own KeyDefinitions, so the
                    // caller's model is changed even if the returned prepared model is discarded.
                    IKeyDefinition keyDefinition = dataModel.KeyDefinitions.Add(keyName);
                    keyDefinition.KeyStructure = KeyStructure.Trigram;
                    keyDefinition.FieldNames.Add(ExpressionUtil.CreateNameExpression(fieldName));
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(String.Format("Error while adding trigram key. The following error occured:\r\n{0}", ex.Message));
                }                
                // The prepared model is built only after the key is in place. A null dataModel
                // skips all of this and returns null.
                preparedatamodel = PreparedDatamodelCreator.Convert(dataModel);
            }
            return preparedatamodel;
        }

        /// <summary>
        /// Adds a trigram key to the datamodel (passed by reference)
        /// </summary>
        /// <param name="dataModel">Datamodel (passed by reference)</param>
        /// <param name="fieldName">Fieldname</param>
        /// <returns>IPreparedDatamodel</returns>
        public static IPreparedDatamodel AddTrigramKey(ref IDataModel dataModel, String fieldName)
        {
            // create autoname
            String baseKeyName = "TRI_" + fieldName;
            // dataModel must not be null here, because the loop reads its KeyDefinitions before
            // the other overload's null check. Names are compared case-insensitively.
            String keyName = baseKeyName;
            bool goodname = false;
            bool keynameexists = false;
            int counter = 0;
            // Each pass rescans all keys after a clash and appends the next counter value. For
            // field "Name" with keys TRI_Name and TRI_Name_1 present, pass one moves to
            // TRI_Name_1, pass two to TRI_Name_2, and pass three finds no clash.
            while (!goodname)
            {
                keynameexists = false;
                foreach (IKeyDefinition keydef in dataModel.KeyDefinitions)
                {
                    if (String.Compare(keydef.Name, keyName, true) == 0)
                    {
                        counter++;
                        keyName = String.Format("{0}_{1}", baseKeyName, counter);
                        keynameexists = true;
                        break;
                    }
                }
                if (!keynameexists)
                    goodname = true;
            }
            return AddTrigramKey(ref dataModel, fieldName, keyName);
        }

        /// <summary>
        /// Saves source code to the specified file
        /// </summary>
        /// <param name="sourceCode">Source code to save</param>
        /// <param name="fileName">Name of the file</param>
        /// <param name="overWriteExisting">Specifies if existing files should be overwritten</param>
        public static void SaveSourceCode(string sourceCode, string fileName, bool overWriteExisting)
        {
            // Without overwrite, an existing file raises ArgumentException and is left unchanged.
            // With overwrite it is deleted before writing.
            if (File.Exists(fileName))
            {
                if (overWriteExisting)
                {
                    File.Delete(fileName);
                }
                else
                {
                    throw new ArgumentException(string.Format("File {0} does already exist. Unable to write source code to file.", fileName));
                }
            }
            using (TextWriter tw = new StreamWriter(fileName))
            {
                tw.Write(sourceCode);
                tw.Close();
            }
        }

        /// <summary>
        /// Save PreparedDatamodel source code to to file or stream
        /// </summary>
        /// <param name="dataModel">Datamodel to save as BlaiseSource</param>
        /// <param name="fileName">Name of the source file to create</param>
        /// <param name="overWriteExisting">Specifies if existing files should be overwritten</param>
        internal static void SaveSourceFile(SimpleDataModel dataModel, string fileName, bool overWriteExisting)
        {
            // A null model is silently ignored and no file is created.
            if (dataModel != null)
            {
                SaveSourceCode(GetDataModelSourceCode(dataModel), fileName, overWriteExisting);
            }
        }

        /// <summary>
        /// Gets the source code for creating the data source of the specified prepareddatamodel
        /// </summary>
        /// <param name="dataModel">The datamodel to get the datasource for</param>
        /// <returns>Source code string</returns>
        internal static string GetDataModelSourceCode(SimpleDataModel dataModel)
        {
            StringBuilder sb = new StringBuilder();
            if (dataModel != null)
            {
                // Append rather than AppendLine keeps the quoted description on the header line.
                // The description is inserted between quotes as-is.
                sb.Append(String.Format("DATAMODEL {0}", dataModel.Name));
                if (!String.IsNullOrEmpty(dataModel.Description))
                {
                    sb.AppendLine(String.Format(" \"{0}\"", dataModel.Description));
                }
                else
                {
                    sb.AppendLine();
                }
                sb.AppendLine();
                //write primary key first
                bool hasprimarykey = false;
                // The primary key is written in its own pass so it always precedes the secondary
                // keys, whatever its position in KeyDefinitions. Each key whose IndexType matches
                // PRIMARY, ignoring case, gets its own PRIMARY block.
                foreach (KeyDefinition keydefinition in dataModel.KeyDefinitions)
                {
                    if (String.Compare(keydefinition.IndexType, "PRIMARY", true) == 0)
                    {
                        hasprimarykey = true;
                        sb.AppendLine("PRIMARY");
                        sb.Append("\t");
                        FieldDefinition fielddef = null;
                        int fieldcount = keydefinition.FieldDefinitions.Count;
                        for (int i = 0; i < fieldcount; i++)
                        {
                            fielddef = keydefinition.FieldDefinitions[i];
                            sb.Append(fielddef.Name);
                            if (i < fieldcount - 1)
                                sb.Append(", ");
                        }
                        sb.AppendLine();
                    }
                }
                if (hasprimarykey)
                    sb.AppendLine();
                //now write secondary keys
                bool hassecondarykeys = false;
                // Any key whose IndexType is not PRIMARY, including a null IndexType, for which
                // String.Compare returns non-zero, is written as a secondary key.
                foreach (KeyDefinition keydefinition in dataModel.KeyDefinitions)
                {
                    if (String.Compare(keydefinition.IndexType, "PRIMARY", true) != 0)
                    {
                        int fieldcount = keydefinition.FieldDefinitions.Count;
                        // The SECONDARY header appears once, before the first key that has fields.
                        // Keys with no fields are skipped entirely.
                        if (!hassecondarykeys && fieldcount > 0)
                        {
                            sb.AppendLine("SECONDARY");
                            hassecondarykeys = true;
                        }
                        if (fieldcount > 0)
                        {
                            sb.Append(String.Format("\t{0} = ", keydefinition.Name));
                            FieldDefinition fielddef = null;
                            for (int i = 0; i < fieldcount; i++)
                            {
                                fielddef = keydefinition.FieldDefinitions[i];
                                sb.Append(fielddef.Name);
                                if (i < fieldcount - 1)
                                    sb.Append(", ");
                            }
                            // For example, key ByName on field Name with IndexType "trigram"
                            // becomes a tab, then "ByName = Name (TRIGRAM)".
                            if (String.Compare(keydefinition.IndexType, "TRIGRAM", true) == 0)
                                sb.Append(" (TRIGRAM)");
                            sb.AppendLine();
                        }
                    }
                }
                if (hassecondarykeys)
                    sb.AppendLine();

                sb.AppendLine("FIELDS");

                foreach (FieldDefinition fielddefinition in dataModel.FieldDefinitions)
                {
                    sb.Append("\t");
                    sb.Append(fielddefinition.Name);
                    sb.Append(String.Format(": {0}", fielddefinition.DataType));

                    // IsNullable is a string, and only "YES", ignoring case, adds ", empty". For
                    // example, a field Age whose DataType formats as INTEGER and whose IsNullable
                    // is "yes" gives "Age: INTEGER, empty".
                    if (String.Compare(fielddefinition.IsNullable, "YES", true) == 0)
                    {
                        sb.AppendLine(", empty");
                    }
                    else
                    {
                        sb.AppendLine();
                    }
                }
                sb.AppendLine();

                // A null model skips everything above and the method returns an empty string.
                sb.AppendLine("ENDMODEL.");
            }
            return sb.ToString();
        }
    }
}
