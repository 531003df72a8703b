/*
 * Reads and writes the model entity information together with its data entry settings, languages,
 * layout set groups and layout sets, using four sub-managers on the same connection. A LayoutXml
 * byte row in the entity object table is handled here, on top of the rows the base EntityManager
 * reads.
 */
using System;
using System.Data;
using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public class ModelInfoManager : EntityManager, IModelInfoManager
    {
        private DataEntrySettingsInfoManager _settingsManager;
        private LanguageInfoManager          _languageManager;
        private LayoutSetGroupInfoManager _layoutSetGroupInfoManager;
        private LayoutSetInfoManager        _layoutSetManager;
      /// <summary>
      /// Key of the object-table row that holds ModelInfo.LayoutXml; the write and read sides both
      /// use it.
      /// </summary>
      internal const string keyLayoutXml = "LayoutXml";
        internal ModelInfoManager(ConnectionBase connection, bool isnew)
        : base(connection, isnew)
        {
            // The sub-managers share this manager's connection and isnew flag. They exist even on
            // a new file, where the factory's getters for the same managers return null.
            this._settingsManager = new DataEntrySettingsInfoManager(connection, isnew);
            this._languageManager = new LanguageInfoManager(connection, isnew);
            this._layoutSetGroupInfoManager = new LayoutSetGroupInfoManager(connection, isnew);
            this._layoutSetManager = new LayoutSetInfoManager(connection, isnew);
        }

        protected override bool ReadStringRow(EntityInfo result, DataRow dr, string key)
        {
            if (base.ReadStringRow(result, dr, key))
                return true;

            return false;
        }

        public ModelInfo ReadModelInfo()
        {
            ModelInfo result = new ModelInfo();
            // The base entity rows are read first. Then each sub-manager appends into the
            // collection the new ModelInfo exposes through its Get methods, instead of replacing
            // it.
            this.ReadInfo(result);
            this._settingsManager.Read(result.GetDataEntrySettings());
            this._languageManager.Read(result.GetLanguages());
            _layoutSetGroupInfoManager.Read(result.GetLayoutSetGroups());
            _layoutSetManager.Read(result.GetLayoutSets()); 

            return result;
        }

        protected override bool ReadByteRow(EntityInfo result, DataRow dr, string key)
        {
            // A null Data value is reported as unhandled instead of being stored as a null
            // LayoutXml.
            if ((dr[columnData] is DBNull))
                return false;

            // Only the LayoutXml key is handled here; any other key falls through to the base
            // class.
            if (key == keyLayoutXml)
            {
                (result as ModelInfo).LayoutXml = dr[columnData] as byte[];
                return true;
            }

            return base.ReadByteRow(result, dr, key);
        }

        public void WriteModelInfo(ModelInfo modelInfo)
        {
            this.WriteEntityInfo(modelInfo);

            // The LayoutXml row is inserted only when bytes exist, and is tagged with the model
            // version in the code version column.
            if (modelInfo.LayoutXml != null)
            {
                InsertStatementBase stmt = Connection.CommandBuilder.CreateInsert();
                stmt.TableName = objectTableName;
                stmt.Values.Add(columnKey, new Constant(keyLayoutXml));
                stmt.Values.Add(columnData, new Constant(modelInfo.LayoutXml));
                stmt.Values.Add(columnCodeVersion, new Constant(modelInfo.Version));
                this.ExecuteNonQuery(stmt);
            }
            _settingsManager.Write(modelInfo.DataEntrySettings);
            this._languageManager.Write(modelInfo.Languages);
            // Both layout managers clear their tables and reinsert from the given collections, so
            // stored sets are replaced, not merged.
            _layoutSetGroupInfoManager.Write(modelInfo.LayoutSetGroups);
            _layoutSetManager.Write(modelInfo.LayoutSets);
        }
    }
}
