/*
 * Runtime form of an external reference to another datamodel, keeping the datamodel name, a file
 * name, a filter of field names and a dynamic flag. Init copies these from a model definition,
 * turning each field-name expression into its text. The values round-trip through XML as three
 * attributes, plus the filter as an element after the base elements. Beyond the base data, only
 * the datamodel name is added to the checksum.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime
{
	internal class ExternalDefinition : ObjectDefinition, IExternalDefinition
	{
		private const string xmlFileName = "FileName";
		private const string xmlDatamodelName = "DatamodelName";
		private const string xmlIsDynamic = "IsDynamic";
		private StringCollection _fieldFilter;
		private string _fileName;
		private string _datamodelName;
		private bool _isDynamic;
		private Model.IExternalDefinition _oldExternal;
		private IObjectScope _objectScope;

		public virtual IObjectScope ObjectScope
		{
			get { return _objectScope; }
			internal set { _objectScope = value; }
		}

		internal ExternalDefinition() : base()
		{
			_fieldFilter = new StringCollection();
			_isDynamic = false;
		}

		public override ObjectStructure ObjectStructure
		{
			get { return ObjectStructure.External; }
		}

		public string DatamodelName
		{
			get { return _datamodelName; }
			internal set { _datamodelName = value; }
		}

		public string FileName
		{
			get { return _fileName; }
			internal set { _fileName = value; }
		}

		public IStringCollection FieldFilter
		{
			get { return _fieldFilter; }
		}

		private void InitFieldFilter(INameExpressionCollection oldnames)
		{
			// A null name collection leaves the filter empty.
			if (oldnames != null)
			{
				foreach (Model.INameExpression inameExpression in oldnames)
				{
					_fieldFilter.Add(inameExpression.ToString());
				}
			}
		}

		internal void Init(Model.IExternalDefinition oldDefinition)
		{
			_oldExternal = oldDefinition;
			this.Name = oldDefinition.Name;
			this.FileName = oldDefinition.LocalFileName;
			this.DatamodelName = oldDefinition.DataModelName;
			this.InitFieldFilter(oldDefinition.FieldNames);
			this.IsDynamic = oldDefinition.IsDynamic;
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
			writer.WriteAttributeString(xmlDatamodelName, this.DatamodelName);
			writer.WriteAttributeString(xmlFileName, this.FileName);
			// Convert.ToString writes the flag as True or False, which Convert.ToBoolean reads
			// back.
			writer.WriteAttributeString(xmlIsDynamic, Convert.ToString(this.IsDynamic));
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			this.DatamodelName = reader.GetAttribute(xmlDatamodelName);
			this.FileName = reader.GetAttribute(xmlFileName);
			string dynamicAsString = reader.GetAttribute(xmlIsDynamic);
			// A missing or empty attribute reads as false; text that is not a boolean form makes
			// Convert.ToBoolean throw a FormatException.
			if (!String.IsNullOrEmpty(dynamicAsString))
				this.IsDynamic = Convert.ToBoolean(dynamicAsString);
			else
				this.IsDynamic = false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			_fieldFilter.WriteXml(writer);
		}

		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			_fieldFilter.ReadXml(reader);
		}

		public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
			// The file name, field filter and dynamic flag do not affect the checksum.
			checksum.Next(DatamodelName);
		}

		public bool IsDynamic
		{
			get { return _isDynamic; }
			internal set { _isDynamic = value; }
		}
	}
}
