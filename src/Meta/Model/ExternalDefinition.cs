/*
 * Definition that links to a data model named in the owning data model's used-model list, with an
 * optional file name, file type, delimiter, separator, dynamic flag and field-name expressions.
 * File names are resolved against that used model: a blank name falls back to the model's local
 * file with a .bdix extension, and the physical file is searched for through the owner's path and
 * search paths. Validation checks the context, the used model, the file type and the file location
 * in turn. Field names are checked against the external model's definitions only after all of that
 * passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ExternalDefinition : MetaDefinition, IExternalDefinition
	{
		internal ExternalDefinition()
		{
			// The field names take this definition as owner and context, and every string starts
			// empty so that the Length checks in WriteXmlAttributes never see null.
			fieldNames = new NameExpressionCollection();
			fieldNames.SetOwner(this);
			fieldNames.SetDefinitionsContext(this);
			_dataModelName = string.Empty;
			_fileName = string.Empty;
			_fileType = string.Empty;
			_delimiter = string.Empty;
			_separator = string.Empty;
			_derivedFileName = string.Empty;
			_isDynamic = false;
		}

		private NameExpressionCollection fieldNames
		{
			get { return _children.GetItem(0) as NameExpressionCollection; }
			set { _children.SetItem(0, value); }
		}

		public string DataModelName
		{
			get { return _dataModelName; }
			set
			{
				if (value != null)
				{
					_dataModelName = value;
				}
			}
		}

		public string FileName
		{
			get { return _fileName; }
			set
			{
				if (value != null)
				{
					_fileName = value;
				}
			}
		}

		internal string FilePath
		{
			get
			{
				if (MainContext != null)
				{
					return MainContext.FilePath;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		internal IEnumerable<string> SearchPaths
		{
			get
			{
				IDataModel dtm = MainContext as IDataModel;
				if (dtm != null)
				{
					return dtm.ExternalSearchPaths;
				}
				else
				{
					return null;
				}
			}
		}

		internal DataModelReference UsedDataModel
		{
			get
			{
				// Null when there is no main context, when the context is not a data model, when
				// DataModelName is not in its used models, or when the matching entry is not a
				// DataModelReference.
				DataModelReference usedDataModel = null;
				if (MainContext != null)
				{
					IDataModel dtm = MainContext as IDataModel;
					if (dtm != null)
					{
						int modelIndex = dtm.UsedDataModels.IndexOf(DataModelName);
						if (modelIndex >= 0)
						{
							usedDataModel = dtm.UsedDataModels[modelIndex] as DataModelReference;
						}
					}
				}
				return usedDataModel;
			}
		}

		public string LocalFileName
		{
			get
			{
				// A blank FileName falls back to the used model's file, e.g. "Main.abc" gives
				// "Main.bdix". A name without an extension gets one, e.g. "Persons" gives
				// "Persons.bdix", and a name with an extension is kept unchanged.
				if (String.IsNullOrWhiteSpace(FileName))
				{
					DataModelReference usedDataModel = UsedDataModel;
					if (usedDataModel != null)
					{
						return Path.ChangeExtension(usedDataModel.LocalFileName, ".bdix");
					}
					else
					{
						return String.Empty;
					}
				}
				else
				{
					if (String.IsNullOrWhiteSpace(Path.GetExtension(FileName)))
					{
						return Path.ChangeExtension(FileName, ".bdix");
					}
					else
					{
						return FileName;
					}
				}
			}
		}

		public string DerivedFileName
		{
			get
			{
				// The search result is cached in _derivedFileName. Once it is non-blank it is
				// returned without looking at FileName again, while a blank result is searched for
				// afresh on every call.
				if (String.IsNullOrWhiteSpace(_derivedFileName))
				{
					if (String.IsNullOrWhiteSpace(FileName))
					{
						string localFileName = LocalFileName;
						if (!String.IsNullOrEmpty(localFileName))
						{
							_derivedFileName = SearchPath.SearchFile(localFileName, FilePath, SearchPaths);
						}
					}
					else
					{
						if (!String.IsNullOrWhiteSpace(Path.GetExtension(FileName)))
						{
							_derivedFileName = SearchPath.SearchFile(FileName, FilePath, SearchPaths);
						}
						else
						{
							_derivedFileName = SearchPath.SearchFile(Path.ChangeExtension(FileName, ".bdix"), FilePath, SearchPaths);
						}
					}
				}
				return _derivedFileName;
			}
		}

		public override DefinitionStructure DefinitionStructure
		{
			get { return DefinitionStructure.External; }
		}

		private bool ValidateFileName(string localMetaFileName)
		{
			// Only an explicit FileName is checked. Each failure adds a single error and returns
			// false at once.
			if (!string.IsNullOrEmpty(FileName))
			{
				IValidationError iveRestrict = null;
				if (!MetaFileReference<IDataModel>.HasAllowedFilePath(FileName, out iveRestrict))
				{
					ValidationErrors.Add(iveRestrict);
					return false;
				}
				string dataModelPath = string.IsNullOrEmpty(localMetaFileName) ? string.Empty : Path.GetDirectoryName(localMetaFileName);

				// The external file must sit in the same directory as the used data model's file,
				// compared ignoring case. For example, "Data\Persons.bdix" against "Main.abc"
				// compares "Data" with "" and fails.
				if (!Path.GetDirectoryName(FileName).Equals(dataModelPath, StringComparison.OrdinalIgnoreCase))
				{
					ValidationError ve = new ValidationError("External should have the same path as its used Datamodel.", "msgExternalPath");
					ValidationErrors.Add(ve);
					return false;
				}

				string extension = Path.GetExtension(FileName);
				// A missing extension or .bdix passes, .xml gets the interface-required error, and
				// any other extension is reported as unsupported.
				if (!String.IsNullOrWhiteSpace(extension))
				{
					if (!StringComparer.OrdinalIgnoreCase.Equals(extension, ".bdix"))
					{
						if (StringComparer.OrdinalIgnoreCase.Equals(extension, ".xml"))
						{
							ValidationError ve = new ValidationError("This file type is not supported directly.", "msgExternalInterfaceRequired");
							ValidationErrors.Add(ve);
						}
						else
						{
							ValidationError ve = new ValidationError("Unsupported file type.", "msgExternalUnsupportedFileType");
							ValidationErrors.Add(ve);
						}
						return false;
					}
				}
			}
			return true;
		}

		public override void Validate()
		{
			base.Validate();

			ValidationError ve;
			// Each failed step below adds one error and stops. A context that is not a data model
			// gets no further checks and no error.
			if (MainContext == null)
			{
				ve = new ValidationError("No data model context available.", "msgNoDatamodelContext");
				ValidationErrors.Add(ve);
				return;
			}
			IDataModel dtm = MainContext as IDataModel;
			if (dtm != null)
			{
				int modelIndex = dtm.UsedDataModels.IndexOf(DataModelName);
				if (modelIndex < 0)
				{
					ve = new ValidationError("Unknown data model name.", "msgUnknownName", DataModelName);
					ValidationErrors.Add(ve);
					return;
				}

				IMetaFileReference usedDataModel = dtm.UsedDataModels[modelIndex];
				IDataModel externalDataModel = usedDataModel.Entity as IDataModel;
				if (externalDataModel == null)
				{
					string dataModelName = dtm.UsedDataModels[modelIndex].LocalFileName;
					ve = new ValidationError("Cannot open used data model.", "msgCannotOpenUsedDatamodel", dataModelName);
					ValidationErrors.Add(ve);
					return;
				}

				// An empty FileType or "BLAISE" (any case) passes. "XML" gets the
				// interface-required error, and other types are reported as unsupported.
				if (!string.IsNullOrEmpty(FileType) && !StringComparer.OrdinalIgnoreCase.Equals(FileType, "BLAISE"))
				{
					if (StringComparer.OrdinalIgnoreCase.Equals(FileType, "XML"))
					{
						ve = new ValidationError("This file type is not supported directly.", "msgExternalInterfaceRequired");
						ValidationErrors.Add(ve);
					}
					else
					{
						ve = new ValidationError("Unsupported file type.", "msgExternalUnsupportedFileType");
						ValidationErrors.Add(ve);
					}
					return;
				}

				// The file name is checked against the used model's own FileName. The field names
				// are resolved in the external model's definitions only when that check passes.
				if (ValidateFileName(usedDataModel.FileName))
				{
					fieldNames.Validate(externalDataModel.Definitions);
					CheckChildIsValid(fieldNames, "FieldNames", 0);
				}
			}
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);

			// DataModelName and IsDynamic are always written, and the other attributes only when
			// non-empty.
			writer.WriteAttributeString(XmlDataModelNameName, DataModelName);

			if (FileName.Length > 0)
			{
				writer.WriteAttributeString(XmlFileNameName, FileName);
			}
			if (FileType.Length > 0)
			{
				writer.WriteAttributeString(XmlFileTypeName, FileType);
			}

			if (Delimiter.Length > 0)
			{
				writer.WriteAttributeString(XmlDelimiterName, Delimiter);
			}

			if (Separator.Length > 0)
			{
				writer.WriteAttributeString(XmlSeparatorName, Separator);
			}
			// Convert.ToString writes "True" or "False", which Convert.ToBoolean in
			// ReadXmlAttributes parses back, ignoring case.
			writer.WriteAttributeString(XmlIsDynamic, Convert.ToString(IsDynamic));
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			DataModelName = XmlMetaConvert.GetAttribute(reader, XmlDataModelNameName);
			// These out parameters write the fields directly rather than through the null-ignoring
			// setters.
			XmlMetaConvert.GetAttributeEx(reader, XmlFileNameName, out _fileName);
			XmlMetaConvert.GetAttributeEx(reader, XmlFileTypeName, out _fileType);
			XmlMetaConvert.GetAttributeEx(reader, XmlDelimiterName, out _delimiter);
			XmlMetaConvert.GetAttributeEx(reader, XmlSeparatorName, out _separator);
			string str;
			// An absent IsDynamic attribute resets the flag to false rather than keeping its
			// earlier value.
			if (XmlMetaConvert.GetAttributeEx(reader, XmlIsDynamic, out str))
			{
				_isDynamic = Convert.ToBoolean(str);
			}
			else
			{
				_isDynamic = false;
			}
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			fieldNames.WriteXml(writer, settings, true);
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			// The result of reading the optional field-name collection becomes this method's
			// result.
			return fieldNames.ReadXml(reader, true);
		}

		public INameExpressionCollection FieldNames
		{
			get { return fieldNames; }
		}

		public string FileType
		{
			get { return _fileType; }
			set
			{
				if (value != null)
				{
					_fileType = value;
				}
			}
		}

		public string Delimiter
		{
			get { return _delimiter; }
			set
			{
				if (value != null)
				{
					_delimiter = value;
				}
			}
		}

		public string Separator
		{
			get { return _separator; }
			set
			{
				if (value != null)
				{
					_separator = value;
				}
			}
		}

		public bool IsDynamic
		{
			get { return _isDynamic; }
			set
			{
				_isDynamic = value;
			}
		}

		private string _dataModelName;
		private string _fileName;
		private string _fileType;
		private string _delimiter;
		private string _separator;
		private string _derivedFileName;
		private bool _isDynamic;

		private const string XmlDataModelNameName = "DataModelName";
		private const string XmlFileNameName = "FileName";
		private const string XmlFileTypeName = "FileType";
		private const string XmlDelimiterName = "Delimiter";
		private const string XmlSeparatorName = "Separator";
		private const string XmlIsDynamic = "IsDynamic";
	}
}
