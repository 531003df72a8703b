/*
 * Reference from a data model to a library file with the .blix extension, found through the data
 * model's library search paths. Only type definitions are looked up in the loaded library, and a
 * found definition is reported with this reference's name as its library name.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
	internal class LibraryReference : MetaFileReference<ILibrary>, ILibraryReference
	{
		public override IMetaDefinition GetDefinition(string name, DefinitionKind kind, bool searchRecursively, out string libraryName)
		{
			IMetaDefinition result = null;
			libraryName = null;
			// Any other definition kind returns null.
			if (kind == DefinitionKind.Type)
			{
				// Exceptions while loading the entity or searching it are caught, so a failing
				// library gives no definition and the caller can go on to other libraries.
				try
				{
                    ILibrary libraryEntity = this.Entity as ILibrary;
					if (libraryEntity != null)
					{
						result = libraryEntity.Definitions.GetDefinition(name, kind, searchRecursively, out libraryName);
						if (result != null)
							libraryName = this.Name;
					}
				}
				catch(Exception)
                {
                }
			}
			return result;
		}

		public override MetaEntityStructure EntityStructure
		{
            get { return MetaEntityStructure.Library; }
		}

		/// <summary>
		/// Gets the file extension corresponding to the reference kind.
		/// </summary>
		internal override string FileExt 
		{ 
			get { return ".blix"; }
		}

		public override void Validate()
		{
		    base.Validate();
			// The loaded entity is validated only when the reference itself, including its path
			// check and load, passed.
			if (ValidationErrors.Count == 0)
                ValidateChild(_entity, "MetaEntity", -1);
		}

		/// <summary>
		/// Search paths used to find the reference.
		/// </summary>
		internal override IEnumerable<string> SearchPaths
		{
			get
			{
				// Without a data model context no search paths are offered.
				IDataModel dataModel = this.MainContext as IDataModel;
				if (dataModel != null)
					return dataModel.LibrarySearchPaths;
                return null;
			}
		}
	}
}
