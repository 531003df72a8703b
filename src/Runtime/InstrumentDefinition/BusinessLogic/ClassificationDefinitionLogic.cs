using System.Collections.Generic;
using System.IO;

namespace PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic
{
    /// <summary>
    /// Serves classification child and ancestor lookups for an instrument, converting stored item
    /// XML into page definition contracts.
    /// </summary>
    public class ClassificationDefinitionLogic
    {
        /// <summary>
        /// Handle GetChildItems request for classification....
        /// </summary>
        /// <param name="state">Platform parameter, cannot be null!</param>
        /// <param name="typeName">Classification name</param>
        /// <param name="parentCode">Parent item code</param>
        /// <returns>List of child items or null if not found</returns>
        public IEnumerable<DataContract.InstrumentPageDefinition.ClassificationItemDefinition>
            GetChildItems(DataContract.Common.State.InstrumentDefinitionState state, string typeName,
                  string parentCode)
        {
            // A null file name means the configured meta file of the instrument is used.
            return GetChildItems(state, typeName, parentCode, null);
        }

        /// <summary>
        /// Handle GetChildItems request for classification....
        /// </summary>
        /// <param name="state">Platform parameter, cannot be null!</param>
        /// <param name="typeName">Classification name</param>
        /// <param name="parentCode">Parent item code</param>
        /// <param name="fileName">File whit classification data, can be null. Then cms/meta file will be used. Can be also a file name only - then the file will be searched in the meta dir.</param>
        /// <returns>List of child items or null if not found</returns>
        public DataContract.InstrumentPageDefinition.ArrayOfClassificationItemDefinition GetChildItems(DataContract.Common.State.InstrumentDefinitionState state, string typeName, string parentCode, string fileName)
        {
            DataContract.InstrumentPageDefinition.ArrayOfClassificationItemDefinition result = null;

            int version;
            // State must not be null, since its InstrumentId is read without a check.
            var classificationItemManager = GetClassificationItemManager(state.InstrumentId.ToString(), fileName, out version);
            
            if (classificationItemManager == null)
                return null;

            var childItems = classificationItemManager.GetChildrenByParentCode(typeName, parentCode);
            // A null child list from the manager is returned as null; an empty one becomes an
            // empty array.
            if(childItems != null)
            {
                result = Convert(childItems, version);
            }

            return result;
        }

        /// <summary>
        /// Handle GetParentItems request for classification....
        /// </summary>
        /// <param name="state">Platform parameter, cannot be null!</param>
        /// <param name="typeName">Classification name</param>
        /// <param name="code">Child item code</param>
        /// <param name="fileName">File whit classification data, can be null. Then cms/meta file will be used.</param>
        /// <param name="includeNeighbours">Return also all children of the each ancestor?</param>
        /// <returns>List of ancestors items or null if not found</returns>
        public DataContract.InstrumentPageDefinition.ArrayOfClassificationItemDefinition GetAncestorItems(DataContract.Common.State.InstrumentDefinitionState state, string typeName, string code, string fileName, bool includeNeighbours)
        {
            DataContract.InstrumentPageDefinition.ArrayOfClassificationItemDefinition result = null;

            int version;
            var classificationItemManager = GetClassificationItemManager(state.InstrumentId.ToString(), fileName, out version);

            if (classificationItemManager == null)
                return null;

            var childItems = classificationItemManager.GetAncestorsByCode(typeName, code, includeNeighbours);
            if(childItems != null)
            {
                result = Convert(childItems, version);
            }

            return result;
        }

        private static DataContract.InstrumentPageDefinition.ArrayOfClassificationItemDefinition Convert(IEnumerable<Meta.ModelInfo.ClassificationItemInfo> source, int version)
        {
            if(source!= null)
            {
                var result = new DataContract.InstrumentPageDefinition.ArrayOfClassificationItemDefinition();

                foreach(var item in source)
                {
                    var convertedValue = Convert(item, version);
                    // Items with null or empty Content are dropped, so the result can be shorter
                    // than the source, or empty but not null.
                    if(convertedValue != null)
                    {
                        result.Add(convertedValue);
                    }
                }

                return result;
            }

            return null;
        }

        private static DataContract.InstrumentPageDefinition.ClassificationItemDefinition Convert(Meta.ModelInfo.ClassificationItemInfo source, int version)
        {
            DataContract.InstrumentPageDefinition.ClassificationItemDefinition result = null;

            if(source!= null && !string.IsNullOrEmpty(source.Content))
            {
                // Content from meta version 7 and below goes through GetNewContract and the data
                // contract serializer; version 8 and above is read with XmlSerializer as the
                // layout type and then mapped field by field onto the contract.
                if (version < 8)
                {
                    var serializer = new Shared.ServiceModelEx.DataContractSerializer<DataContract.InstrumentPageDefinition.ClassificationItemDefinition>();
                    using (var stringReader = new StringReader(
                          InstrumentPageDefinitionLogic.GetNewContract(source.Content, "instrumentpagedefinition")))
                        using (var xmlReader = new System.Xml.XmlTextReader(stringReader) { XmlResolver = null })
                        {
                            result = serializer.ReadObject(xmlReader);
                        }
                }
                else
                {
                    var realSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Blaise.Layout.InstrumentDefinition.ClassificationItemDefinition));
                    Blaise.Layout.InstrumentDefinition.ClassificationItemDefinition r = null;
                    using (var stringReader = new StringReader(source.Content))
                    using (var xmlReader = new System.Xml.XmlTextReader(stringReader) { XmlResolver = null })
                    {
                        r = (Blaise.Layout.InstrumentDefinition.ClassificationItemDefinition) realSerializer.Deserialize(xmlReader);
                    }

                    result = new DataContract.InstrumentPageDefinition.ClassificationItemDefinition { Name = r.Name, Code = r.Code };
                    // An item that reports children gets an empty, non-null Items list while a
                    // leaf keeps Items null; the check below replaces this list whenever the
                    // source carries loaded child items.
                    if (r.HasChildren)
                        result.Items = new DataContract.InstrumentPageDefinition.ArrayOfClassificationItemDefinition();

                    result.Texts = InstrumentPageDefinitionLogic.Convert(r.Texts);
                }

                // Children are converted recursively with the same version, and source.Items must
                // not be null here.
                if (source.Items.Count > 0)
                    result.Items = Convert(source.Items, version);
            }

            return result;
        }

        private static Meta.ModelInfo.ClassificationItemInfoManager GetClassificationItemManager(string instrumentId, string fileName, out int version)
        {
            Configuration.BusinessLogic.ConfigurationLogic cl = new Configuration.BusinessLogic.ConfigurationLogic();
           
            var instrumentConfiguration = cl.GetInstrumentConfiguration(instrumentId);
            // An unknown instrument yields a null manager with version 0, and both public methods
            // then return null.
            if (instrumentConfiguration == null)
            {
                version = 0;
                return null;
            }

            var cmsPath = instrumentConfiguration.MetaFileName;
            
            // A given file name is searched relative to the directory of the configured meta file;
            // an unresolved name throws IOException instead of returning null.
            if(!string.IsNullOrEmpty(fileName))
            {
                //check if it is a complete filepath or the name with some folders
                // getting the folder of the original file then
                var cmsDir = Path.GetDirectoryName(cmsPath);
                cmsPath = Blaise.Shared.Util.SearchPath.SearchFile(fileName, cmsDir, null);
                if(string.IsNullOrEmpty(cmsPath)) // file not found....
                    throw new IOException( string.Format("Classification logic: File {0} not found", fileName));
            }

            Blaise.Meta.ModelInfo.ManagerFactory mf =
                  new Blaise.Meta.ModelInfo.ManagerFactory(cmsPath, true);

            // This version decides which deserialization path Convert takes for every item.
            version = mf.Version;
            return mf.ClassificationItemInfoManager;
        }

    }
}
