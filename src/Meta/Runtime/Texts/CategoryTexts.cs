/*
 * Holds one category's code, name and texts, split into a plain role-text collection and a
 * per-mode role-text collection, and writes them to and reads them from XML. Init copies these
 * values from an older category model. The MetaEntity and ObjectScope setters push their values
 * into both collections, so callers set them before Init, as CategoryTextsCollection.Init does.
 * Only the plain role texts feed the checksum.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	internal class CategoryTexts : MetaEntityScopeItem, IIdentifiableObject, IMultiModeCategoryTexts
	{
		/// <summary>
		/// Starts at -1 until Init or ReadXmlAttributes sets the real category code.
		/// </summary>
		private int _code;
		private string _name;
		private RoleTextsCollection _roleTexts;
        private ModeRoleTextsCollection _modeRoleTexts;

		private const string xmlName = "Name";
		private const string xmlCode = "Code";


		internal CategoryTexts()
		{
			_code = -1;
			_name = String.Empty;
			_roleTexts = new RoleTextsCollection(RoleTextsOwner.Category);
			_modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Category);
		}


		/// <summary>
		/// Copies the code and name, then fills texts only when the old category is an
		/// IEnumCategory. The mode collection is chosen when the text type is Auto or the old
		/// category already has at least one mode entry, and it receives both the per-mode and the
		/// plain old texts. Otherwise only the plain role texts are filled.
		/// </summary>
		internal void Init(IBaseCategory oldCategory, Types.EnumTextType textType, Types.IHasGetTextType hasGetTextType)
		{
			Code = oldCategory.Code;
			Name = (oldCategory as IName).Name;
			IEnumCategory oldEnumCategory = oldCategory as IEnumCategory;
			if (oldEnumCategory != null)
			{
				_roleTexts.MetaEntity = this.MetaEntity;
				_roleTexts.ObjectScope = this.ObjectScope;
				if (textType == Types.EnumTextType.Auto || oldEnumCategory.ModeRoleTextsCollection.Count > 0)
					_modeRoleTexts.Init(oldEnumCategory.ModeRoleTextsCollection, textType, hasGetTextType, oldEnumCategory.RoleTexts);
				else
					_roleTexts.Init(oldEnumCategory.RoleTexts, false);
			}
		}


		public int Code { get { return _code; } internal set { _code = value; } }


		public string Name { get { return _name; } internal set { _name = value; } }


		#region ICategoryTexts Members


		public ITextCollection Texts { get { return _roleTexts.GetTextCollection(); } }


		#endregion

		#region IIdentifiableObject Members

		/// <summary>
		/// The key is the category name, so lookups by key in the owning collection match on Name.
		/// </summary>
		public string Key { get { return Name; } }

		/// <summary>
		/// The key comes from Name and cannot be set through this interface.
		/// </summary>
		public void SetKey(string value)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region IMetaEntityScopeItem Members

		public override IObjectScope ObjectScope
		{
			get
			{
				return base.ObjectScope;
			}
			set
			{
				base.ObjectScope = value;
				_roleTexts.ObjectScope = value;
				_modeRoleTexts.ObjectScope = value;
			}
		}

		public override BasePreparedMetaEntity MetaEntity
		{
			get
			{
				return base.MetaEntity;
			}
			set
			{
				base.MetaEntity = value;
				_roleTexts.MetaEntity = value;
				_modeRoleTexts.MetaEntity = value;
			}
		}

		#endregion

		#region SerializableObject Overrides

		protected override string XmlStartElementName { get { return "CategoryTexts"; } }


		/// <summary>
		/// Code is written with XmlConvert, so it is culture-independent and ReadXmlAttributes can
		/// read it back.
		/// </summary>
		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString(xmlName, this.Name);
			writer.WriteAttributeString(xmlCode, XmlConvert.ToString(this.Code));
		}


		protected override void ReadXmlAttributes(XmlReader reader)
		{
			this.Name = reader.GetAttribute(xmlName);
			// A missing Code attribute gives null, and XmlConvert.ToInt32 throws on it.
			this.Code = XmlConvert.ToInt32(reader.GetAttribute(xmlCode));
		}


		/// <summary>
		/// Reads in the same order WriteXmlElements writes: base elements, plain role texts, then
		/// mode role texts.
		/// </summary>
		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			_roleTexts.ReadXml(reader);
			_modeRoleTexts.ReadXml(reader);
		}


		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			_roleTexts.WriteXml(writer);
			_modeRoleTexts.WriteXml(writer);
		}

		#endregion

		/// <summary>
		/// A category adds nothing unless its plain role texts contain composed texts; then its
		/// code, cast to uint, goes in before the role texts. Mode role texts never take part.
		/// </summary>
		internal void UpdateChecksum(Checksum checksum)
		{
			if (_roleTexts.ContainsComposedTexts)
			{
				checksum.Next((uint)this.Code);
				_roleTexts.UpdateChecksum(checksum);
			}
		}

		#region IMultiModeCategoryTexts Members

		public IRoleTextsCollection RoleTexts
		{
			get { return _roleTexts; }
			// The value is stored with an as-cast, so an IRoleTextsCollection of another class is
			// stored as null.
			internal set { _roleTexts = value as RoleTextsCollection; }
		}

		public IModeRoleTextsCollection ModeRoleTexts
		{
			get { return _modeRoleTexts; }
			internal set { _modeRoleTexts = value as ModeRoleTextsCollection; }
		}

		#endregion
	}
}
