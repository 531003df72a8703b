/*
 * Holds the languages of a data model and, on demand, builds from them an enumeration type with
 * one category per language, in collection order. The type is cached in _languageType and dropped
 * by Add, Insert and Clear so that the next read rebuilds it. Validate validates that derived type
 * after the languages themselves.
 */
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	internal class LanguageCollection: IdentifiableMetaObjectCollection<Language, ILanguage>, ILanguageCollection
	{
		private EnumerationType _languageType;

		#region Xml Implementation

		protected internal override string XmlStartElementName
		{
			get { return "LanguageCollection"; }
		}		
		
		#endregion

		internal LanguageCollection()
		{
		}

		#region ILanguageCollection Members

		public IEnumerationType LanguageType
		{
			get
			{
				// An empty collection has no language type and returns null.
				if (this.Count > 0)
				{
					if (_languageType == null)
					{
						_languageType = MetaFactory.CreateBlaiseType(TypeStructure.Enumeration) as EnumerationType;
						_languageType.SetDataModelContext(this.MainContext);

						for (int i = 0; i < this.Count; i++)
						{
							GetItem(i).AddCategory(_languageType.Categories);
						}
					}
					return _languageType;
				}
				return null;
			}
		}

		public ILanguage Add(string name)
		{
			VerifyKey(name);
			_languageType = null; 
			ILanguage language = new Language();
			language.Name = name;
			base.Add(language);
			return language;
		}

		public ILanguage Insert(int index, string name)
		{
			VerifyKey(name);
			_languageType = null; 
			ILanguage language = new Language();
			language.Name = name;
			base.Insert(index, language);
			return language;
		}

		public override void Clear()
		{
			base.Clear ();
			_languageType = null;
		}

		#endregion

		public static string DefaultLanguageName = "Default";

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			// Reading replaces all languages; Clear also drops the cached type.
			this.Clear();
			while (Language.ReadStartElement(reader))
			{
				Language item = new Language();
				item.ReadXmlContent(reader);
				this.Add(item);
			}
			return this.Count > 0;
		}

		public override void Validate()
		{
			base.Validate();
			// Reading LanguageType builds the type if needed, so past this check the field is set.
			if (LanguageType == null) return;
			_languageType.Validate();
		}
	}
}
