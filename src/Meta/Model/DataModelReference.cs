using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// A reference to a data model
    /// </summary>
    internal class DataModelReference : MetaFileReference<IDataModel>, IDataModelReference
    {
        /// <summary>
        /// Gets a definition from the referenced datamodel using the specified name and kinds, a search in referenced libraries can be performed
        /// </summary>
        /// <param name="name">the name string of the definition</param>
        /// <param name="kind">the kinds of the definition</param>
        /// <param name="searchRecursively">true if a recursive search in referenced libraries has to be performed</param>
        /// <param name="libraryName">the library name containing the definition</param>
        /// <returns>the definition corresponding with the given parameters;null is returned when idenfified by more definitions</returns>
        public override IMetaDefinition GetDefinition(string name, DefinitionKind kind, bool searchRecursively, out string libraryName)
        {
            IMetaDefinition metaDef = null;
            libraryName = null;

            // Any exception while resolving is swallowed, and the result is then null, the same as
            // when nothing is found.
            try
            {
                IMetaNameScope ims = Entity as IMetaNameScope;
                if (ims != null)
                {
                    metaDef = ((IDefinitionsContext)ims.Definitions).GetDefinition(name, kind, searchRecursively, out libraryName);
                }

            }
            catch (Exception)
            {

            }
            

            return metaDef;
        }

        /// <summary>
        /// A reference whose file name matches the main model's name, ignoring case and extension,
        /// points at the main model itself, so no second copy is read.
        /// </summary>
        internal override bool ReadMetaEntity(out IValidationError error, bool needError)
        {
            // we need a ReadMetaEntity here to enable recursive datamodels
            // is there is used reference to the main datamodel, point the Entity Directly to
            // the MainDataModel, and hereby avoid expensive copies
            if (!string.IsNullOrEmpty(this.MainContext.LocalFileName))
            {
                string dataModelName = Path.GetFileNameWithoutExtension(this.MainContext.LocalFileName);
                string usedDatamodelName = Path.GetFileNameWithoutExtension(this.LocalFileName);

                if (StringComparer.OrdinalIgnoreCase.Equals(dataModelName, usedDatamodelName))
                {
                    _entity = this.MainContext as IMetaEntity;
                    
                    error = null;
                    return true;
                }
            }

            bool b = base.ReadMetaEntity(out error, needError);
            if (b)
            {
                IDataModel mainDataModel = this.MainContext as IDataModel;
                IDataModel usedDataModel = this.Entity as IDataModel;

                if (mainDataModel != null && usedDataModel != null)
                {
                    // this code does assume that the library references are at the same
                    // location in all contained datamodels. It's preferable to read the used library 
                    // references only once, because reading uses a lot of time.
                    foreach (string s in mainDataModel.LibrarySearchPaths)
                    {
                        usedDataModel.LibrarySearchPaths.Add(s);
                    }
                }               
            }
            return b;
        }

        #region IMetaEntity Members

        public override MetaEntityStructure EntityStructure
        {
            get { return MetaEntityStructure.DataModel ; }
        }

        #endregion
        #region MetaFileReference abstract overrides

        internal override string FileExt
        {
            get { return ".bmix" ; }
        }

        internal override IEnumerable<string> SearchPaths
        {
            get {
                // the referenced scheme should be in the same directory as the current scheme
                // a call to the referenced scheme from tools is done via this datamodel  MainDataModel or current datamodel
                IDataModel mainDataModel = MainContext as IDataModel;
                // Without a main data model there are no search paths, and null is returned.
                if (mainDataModel != null)
                    return mainDataModel.DataModelSearchPaths;
                else
                    return null;
            }
        }
        #endregion
    }
}
