/*
 * Defines XML shapes for parts of the resource metadata: version info, languages, text roles, type
 * references, field references, function declarations and styles. Each collection class carries an
 * XmlRoot and a list whose items are written as repeated child elements directly under that root,
 * with no wrapping element. SerializeToString turns an instance into an indented XML string with
 * no declaration and no namespace attributes, and the static DeserializeFromString parses such a
 * string back. Item classes pair constructor defaults with ShouldSerialize methods, so a value
 * equal to its default is left out on write and comes back as that default on read.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Resource
{
	////  Version Info
	[XmlRoot("VersionInfo")]
	public class VersionInfoMeta
	{
		/// <summary>
		/// Has no ShouldSerialize method, so the number is always written, including 0.
		/// </summary>
		public int VersionNumber { get; set; }

		/// <summary>
		/// A new XmlSerializer is built on each call. The instance becomes the root element, named
		/// VersionInfo by XmlRoot.
		/// </summary>
		public string SerializeToString()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(VersionInfoMeta));
			XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
			// Without this, XmlSerializer adds xmlns:xsi and xmlns:xsd declarations to the root
			// element.
			xmlSerializerNamespaces.Add("", ""); // no namespace at all

			// we create XmlWriterSettings that use Unicode encoding and omits the declaration
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

			xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
			xmlWriterSettings.Indent = true;
			xmlWriterSettings.OmitXmlDeclaration = true;
			
			
			using (StringWriter textWriter = new StringWriter())
			{
				// Disposing the XmlWriter before ToString flushes its buffered output into the
				// StringWriter. Reading the text any earlier could return incomplete XML.
				using (XmlWriter writer = XmlWriter.Create(textWriter, xmlWriterSettings)) 
				{
					xmlSerializer.Serialize(writer, this, xmlSerializerNamespaces);
				}

				return textWriter.ToString();
			}
		}

		/// <summary>
		/// Deserialize throws InvalidOperationException when the text is malformed or has a
		/// different root element, and a null string makes StringReader throw
		/// ArgumentNullException.
		/// </summary>
		public static VersionInfoMeta DeserializeFromString(string s)
		{
			VersionInfoMeta result = null;
			
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(VersionInfoMeta));

			using (StringReader textReader = new StringReader(s))
			using (XmlReader reader = XmlReader.Create(textReader)) 
			{
				result = (VersionInfoMeta)xmlSerializer.Deserialize(reader);
			}
			
			return result;
		}
	}

	//// Languages
	public class LanguageMeta
	{
		/// <summary>
		/// Empty-string defaults mean that a Name or Data element left out on write is read back as
		/// "" rather than null.
		/// </summary>
		public LanguageMeta()
		{
			Name = "";
			Data = "";
		}

		public string Name { get; set; }
		public string Data { get; set; }

		/// <summary>
		/// XmlSerializer finds these methods by their ShouldSerialize+property naming pattern. They
		/// drop the element when the value is null or empty.
		/// </summary>
		public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
		public bool ShouldSerializeData() { return !string.IsNullOrEmpty(Data); }
	}

	[XmlRoot("Languages")]
	public class LanguagesMeta
	{
		private List<LanguageMeta> _languages = new List<LanguageMeta>();

		/// <summary>
		/// Each item is written as a Language element directly inside Languages.
		/// </summary>
		[XmlElement("Language")]
		public List<LanguageMeta> Languages
		{
			get { return _languages; }
			set { _languages = value; }
		}

		/// <summary>
		/// Same write pattern as VersionInfoMeta, with Languages as the root element.
		/// </summary>
		public string SerializeToString()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(LanguagesMeta));
			XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
			xmlSerializerNamespaces.Add("", ""); // no namespace at all

			// we create XmlWriterSettings that use Unicode encoding and omits the declaration
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

			xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
			xmlWriterSettings.Indent = true;
			xmlWriterSettings.OmitXmlDeclaration = true;
			
			
			using (StringWriter textWriter = new StringWriter())
			{
				using (XmlWriter writer = XmlWriter.Create(textWriter, xmlWriterSettings)) 
				{
					xmlSerializer.Serialize(writer, this, xmlSerializerNamespaces);
				}

				return textWriter.ToString();
			}
		}

		/// <summary>
		/// Returns the parsed wrapper. Its list holds one entry for each Language element.
		/// </summary>
		public static LanguagesMeta DeserializeFromString(string s)
		{
			LanguagesMeta result = null;
			
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(LanguagesMeta));

			using (StringReader textReader = new StringReader(s))
			using (XmlReader reader = XmlReader.Create(textReader)) 
			{
				result = (LanguagesMeta)xmlSerializer.Deserialize(reader);
			}
			
			return result;
		}
	}

    //// TextRoles
    public class TextRoleMeta
    {
        public TextRoleMeta()
        {
            Name = "";
            // Defaults to "UserDefined", which is the one value ShouldSerializeTextRoleType leaves
            // out.
            TextRoleType = "UserDefined";
            Data = "";
        }

        public string Name { get; set; }
        public string TextRoleType { get; set; }
        public string Data { get; set; }

        public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
        /// <summary>
        /// The match ignores case, so "userdefined" is also left out and is then read back as
        /// "UserDefined" through the constructor default.
        /// </summary>
        public bool ShouldSerializeTextRoleType() { return !string.Equals(TextRoleType, "UserDefined", StringComparison.OrdinalIgnoreCase); }
        public bool ShouldSerializeData() { return !string.IsNullOrEmpty(Data); }
    }

    [XmlRoot("TextRoles")]
    public class TextRolesMeta
    {
        private List<TextRoleMeta> _textRoles = new List<TextRoleMeta>();

        /// <summary>
        /// Each item is written as a TextRole element under the TextRoles root.
        /// </summary>
        [XmlElement("TextRole")]
        public List<TextRoleMeta> TextRoles
        {
            get { return _textRoles; }
            set { _textRoles = value; }
        }

        public string SerializeToString()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(TextRolesMeta));
            XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
            xmlSerializerNamespaces.Add("", ""); // no namespace at all

            // we create XmlWriterSettings that use Unicode encoding and omits the declaration
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

            xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.OmitXmlDeclaration = true;


            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(textWriter, xmlWriterSettings))
                {
                    xmlSerializer.Serialize(writer, this, xmlSerializerNamespaces);
                }

                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Wrong root or malformed text makes Deserialize throw rather than return null.
        /// </summary>
        public static TextRolesMeta DeserializeFromString(string s)
        {
            TextRolesMeta result = null;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(TextRolesMeta));

            using (StringReader textReader = new StringReader(s))
            using (XmlReader reader = XmlReader.Create(textReader))
            {
                result = (TextRolesMeta)xmlSerializer.Deserialize(reader);
            }

            return result;
        }
    }

	//// TypeReferences
	public class TypeReferenceMeta
	{
		/// <summary>
		/// Defaults match the ShouldSerialize checks, so an empty value survives a round trip as
		/// "".
		/// </summary>
		public TypeReferenceMeta()
		{
			Name = "";
			Data = "";
		}

		public string Name { get; set; }
		public string Data { get; set; }

		public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
		public bool ShouldSerializeData() { return !string.IsNullOrEmpty(Data); }
	}

	[XmlRoot("TypeReferences")]
	public class TypeReferencesMeta
	{
		private List<TypeReferenceMeta> _typeReferences = new List<TypeReferenceMeta>();

		/// <summary>
		/// Each item is written as a TypeReference element under TypeReferences.
		/// </summary>
		[XmlElement("TypeReference")]
		public List<TypeReferenceMeta> TypeReferences
		{
			get { return _typeReferences; }
			set { _typeReferences = value; }
		}

		public string SerializeToString()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(TypeReferencesMeta));
			XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
			xmlSerializerNamespaces.Add("", ""); // no namespace at all

			// we create XmlWriterSettings that use Unicode encoding and omits the declaration
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

			xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
			xmlWriterSettings.Indent = true;
			xmlWriterSettings.OmitXmlDeclaration = true;
			
			
			using (StringWriter textWriter = new StringWriter())
			{
				using (XmlWriter writer = XmlWriter.Create(textWriter, xmlWriterSettings)) 
				{
					xmlSerializer.Serialize(writer, this, xmlSerializerNamespaces);
				}

				return textWriter.ToString();
			}
		}

		/// <summary>
		/// Reads the output of SerializeToString back, and also accepts text that has a
		/// declaration.
		/// </summary>
		public static TypeReferencesMeta DeserializeFromString(string s)
		{
			TypeReferencesMeta result = null;
			
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(TypeReferencesMeta));

			using (StringReader textReader = new StringReader(s))
			using (XmlReader reader = XmlReader.Create(textReader)) 
			{
				result = (TypeReferencesMeta)xmlSerializer.Deserialize(reader);
			}
			
			return result;
		}
	}

	//// FieldReferences
	public class FieldReferenceMeta
	{
		public FieldReferenceMeta()
		{
			Name = "";
			Data = "";
		}

		public string Name { get; set; }
		public string Data { get; set; }

		/// <summary>
		/// Name and Data are each left out when empty.
		/// </summary>
		public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
		public bool ShouldSerializeData() { return !string.IsNullOrEmpty(Data); }
	}

	[XmlRoot("FieldReferences")]
	public class FieldReferencesMeta
	{
		private List<FieldReferenceMeta> _fieldReferences = new List<FieldReferenceMeta>();

		/// <summary>
		/// Each item is written as a FieldReference element under FieldReferences.
		/// </summary>
		[XmlElement("FieldReference")]
		public List<FieldReferenceMeta> FieldReferences
		{
			get { return _fieldReferences; }
			set { _fieldReferences = value; }
		}

		public string SerializeToString()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(FieldReferencesMeta));
			XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
			xmlSerializerNamespaces.Add("", ""); // no namespace at all

			// we create XmlWriterSettings that use Unicode encoding and omits the declaration
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

			xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
			xmlWriterSettings.Indent = true;
			xmlWriterSettings.OmitXmlDeclaration = true;
			
			
			using (StringWriter textWriter = new StringWriter())
			{
				using (XmlWriter writer = XmlWriter.Create(textWriter, xmlWriterSettings)) 
				{
					xmlSerializer.Serialize(writer, this, xmlSerializerNamespaces);
				}

				return textWriter.ToString();
			}
		}

		/// <summary>
		/// The reader is built over the string alone, so nothing has to be written with an
		/// encoding.
		/// </summary>
		public static FieldReferencesMeta DeserializeFromString(string s)
		{
			FieldReferencesMeta result = null;
			
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(FieldReferencesMeta));

			using (StringReader textReader = new StringReader(s))
			using (XmlReader reader = XmlReader.Create(textReader)) 
			{
				result = (FieldReferencesMeta)xmlSerializer.Deserialize(reader);
			}
			
			return result;
		}
	}

	//// FunctionDeclarations
	public class FunctionDeclarationMeta
	{
		public FunctionDeclarationMeta()
		{
			Name = "";
			Data = "";
		}

		public string Name { get; set; }
		public string Data { get; set; }

		public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
		public bool ShouldSerializeData() { return !string.IsNullOrEmpty(Data); }
	}

	[XmlRoot("FunctionDeclarations")]
	public class FunctionDeclarationsMeta
	{
		private List<FunctionDeclarationMeta> _functionDeclarations = new List<FunctionDeclarationMeta>();

		/// <summary>
		/// Each item is written as a FunctionDeclaration element under FunctionDeclarations.
		/// </summary>
		[XmlElement("FunctionDeclaration")]
		public List<FunctionDeclarationMeta> FunctionDeclarations
		{
			get { return _functionDeclarations; }
			set { _functionDeclarations = value; }
		}

		/// <summary>
		/// The output starts at the FunctionDeclarations element because the declaration is left
		/// out.
		/// </summary>
		public string SerializeToString()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(FunctionDeclarationsMeta));
			XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
			xmlSerializerNamespaces.Add("", ""); // no namespace at all

			// we create XmlWriterSettings that use Unicode encoding and omits the declaration
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

			xmlWriterSettings.Encoding = new UnicodeEncoding(false, false);
			xmlWriterSettings.Indent = true;
			xmlWriterSettings.OmitXmlDeclaration = true;
			
			
			using (StringWriter textWriter = new StringWriter())
			{
				using (XmlWriter writer = XmlWriter.Create(textWriter, xmlWriterSettings)) 
				{
					xmlSerializer.Serialize(writer, this, xmlSerializerNamespaces);
				}

				return textWriter.ToString();
			}
		}
		
		public static FunctionDeclarationsMeta DeserializeFromString(string s)
		{
			FunctionDeclarationsMeta result = null;
			
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(FunctionDeclarationsMeta));

			using (StringReader textReader = new StringReader(s))
			using (XmlReader reader = XmlReader.Create(textReader)) 
			{
				result = (FunctionDeclarationsMeta)xmlSerializer.Deserialize(reader);
			}
			
			return result;
		}
	}

	//// Styles
	public class StyleMeta
	{
		/// <summary>
		/// All four strings start empty, so any element left out comes back as "".
		/// </summary>
		public StyleMeta()
		{
			Name = "";
			Language = "";
			Data = "";
			Image = "";
		}

		public string Name { get; set; }
		public string Language { get; set; }
		public string Image { get; set; }
		public string Data { get; set; }

		/// <summary>
		/// Each of the four ShouldSerialize methods drops its element when the value is null or
		/// empty, so a style with only a Name writes a single child element.
		/// </summary>
		public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
		public bool ShouldSerializeLanguage() { return !string.IsNullOrEmpty(Language); }
		public bool ShouldSerializeImage() { return !string.IsNullOrEmpty(Image); }
		public bool ShouldSerializeData() { return !string.IsNullOrEmpty(Data); }
	}
}
