/*
 * Base for named references to metadata files: it finds the file through search paths, loads the
 * referenced entity on demand and checks the path. DerivedFileName caches the search result,
 * Entity loads lazily through ReadMetaEntity, and a failed load is remembered so that later lazy
 * reads do not retry until a caller asks for an error, as Validate does. Subclasses supply the
 * file extension, the search paths, the entity structure and the definition lookup; in XML only
 * the FileName attribute is added to the base attributes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
	internal abstract class MetaFileReference<T> : NamedMetaObject, IMetaFileReference where T:IMetaEntity
	{
		private string _derivedFileName;
		/// <summary>
		/// Set after a failed load; while it is set, ReadMetaEntity without needError skips loading
		/// and only reports the entity currently held.
		/// </summary>
		private bool previousActionFailed;
		internal IMetaEntity _entity;

		internal const string XmlFileNameName = "FileName";
		internal const string XmlElementName = "FileReference";
		internal const string XmlEntityStructureName = "EntityStructure";

		internal abstract string FileExt { get;}

		internal MetaFileReference()
		{
			// An empty FileName means the reference's Name is used as the file name.
			FileName = string.Empty;
			previousActionFailed = false;
			_derivedFileName = string.Empty;
		}

		#region interface IFileReference
		public IMetaEntity Entity
		{
			get
			{
				// The lazy load discards its error; Validate is the path that reports load errors.
				if (_entity == null)
				{
					IValidationError ve;
					ReadMetaEntity(out ve, false);
				}
				return _entity;
			}
		}

		/// <summary>
		/// Loads only when no earlier attempt failed or an error is requested. If the file is not
		/// found, the entity is cleared and a file-not-found error naming LocalFileName is
		/// returned; an exception from reading or from the cast to T becomes an error carrying its
		/// message. Returns whether an entity is now held, which after a skipped load can be one
		/// from an earlier success.
		/// </summary>
		internal virtual bool ReadMetaEntity(out IValidationError error, bool needError)
		{
			error = null;
			try
			{
				if (!previousActionFailed || needError)
				{
					if (DerivedFileName != null)
					{
						_entity = (IMetaEntity)(T)MetaFactory.ReadMetaEntity(DerivedFileName);
					}
					else
					{
						_entity = null;
						error = new ValidationError(string.Empty, "msgFileNotFound", LocalFileName);
						previousActionFailed = true;
					}
				}

				return _entity != null;
			}
			catch (Exception e)
			{
				error = new ValidationError(e.Message);
				previousActionFailed = true;
				return false;
			}
		}
		#endregion

		#region overridden public virtual
		public abstract IMetaDefinition GetDefinition(string name, DefinitionKind kind, bool searchRecursively, out string libraryName);
		public abstract MetaEntityStructure EntityStructure
		{
			get;
		}
		#endregion

		#region Check
		public override void Validate()
		{
			base.Validate();
			// Clearing the cached path forces a new search on the next read of DerivedFileName.
			_derivedFileName = string.Empty;
			IValidationError ve;
            // The entity is read only when the path check passed, and with needError set, so the
            // load is retried even after an earlier failure.
            if (ValidateFileName() && !ReadMetaEntity(out ve, true))
					  ValidationErrors.Add(ve);
		}

		/// <summary>
		/// Rejects rooted paths and any path containing '..': sub/lib passes, while ../lib and /lib
		/// fail, and so does v1..2 because any '..' substring counts.
		/// </summary>
		internal static bool HasAllowedFilePath(string fileName, out IValidationError error)
		{
			error = null;
			if (System.IO.Path.IsPathRooted(fileName))
			{
				error = new ValidationError("Absolute path is not allowed (Specify a SearchPath in the Project)");
				return false;				
			}
			if (fileName.Contains(".."))
			{
				error = new ValidationError("Path may not contain .. (Specify a SearchPath in the Project)");
				return false;				
			}
			return true;
		}

		private bool ValidateFileName()
		{
			if (!string.IsNullOrEmpty(FileName))
			{
				IValidationError ve;
				if (!HasAllowedFilePath(FileName, out ve))
				{
					ValidationErrors.Add(ve);
					return false;
				}
			}
			return true;
		}
		#endregion 

		#region Auxiliary Method for SearchFile
		internal string FilePath
		{
			get
			{
				if (MainContext != null)
					return MainContext.FilePath;
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the file name prescribed by the reference with extension.
		/// </summary>
		public string LocalFileName
		{
			get
			{
				string result = this.FileName;
				if (result.Length == 0)
					result = this.Name;
				// Path.ChangeExtension replaces any existing extension: FileName lib.txt with
				// FileExt .blix gives lib.blix, and a name without an extension gets one appended.
				return Path.ChangeExtension(result, this.FileExt);
			}
		}
		#endregion

		public string FileName { get; set; }

		/// <summary>
		/// Fully qualified filename (searched in search path)
		/// </summary>
		public string DerivedFileName
		{
			get
			{
				// An empty string means not yet searched. A null search result, meaning not found,
				// is kept, so no new search runs until Validate resets the field. The data model's
				// own FilePath is passed to the search along with the subclass's search paths.
				if (_derivedFileName != null && _derivedFileName.Length == 0)
				{
					_derivedFileName = SearchPath.SearchFile(LocalFileName, FilePath, SearchPaths);
				}
				return _derivedFileName;
			}
		}

		/// <summary>
		/// Search paths used to find the reference.
		/// </summary>
		internal abstract IEnumerable<string> SearchPaths { get; }


		#region Xml Implementation

		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}

		protected internal static bool ReadStartElement(System.Xml.XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);		
		}

		protected internal override void WriteXmlAttributes(System.Xml.XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes (writer, settings);
			writer.WriteAttributeString(XmlFileNameName, this.FileName);
		}
		
		protected internal override void ReadXmlAttributes(System.Xml.XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
			this.FileName = XmlMetaConvert.GetAttribute(reader, XmlFileNameName);
		}

		#endregion
	}
}
