/*
 * Base for prepared meta entities. It owns a name and a collection of local types that points back
 * to the entity, and it builds its expression converter on first use. It writes itself as XML:
 * Name goes in an attribute, then the base class's elements, a subclass hook and the local types.
 * Reading follows that same order. WriteToString and WriteCompressedToStream both feed WriteXml
 * with one shared set of writer settings.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Shared.Collections;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime
{
	public abstract class BasePreparedMetaEntity : SerializableObject, IBasePreparedMetaEntity
	{
		private string _name;
		private LocalTypeCollection _types;
		private ExpressionConverter _expressionConverter;

		public BasePreparedMetaEntity()
		{
			// The collection gets this entity as its MetaEntity straight away, so the link exists
			// before any type is added or read.
			_types = new LocalTypeCollection{MetaEntity = this};
		}

		public abstract EntityStructure EntityStructure { get; }
		public abstract IBaseType GetType(IBaseTypeName typeName);

		protected virtual ExpressionConverter CreateExpressionConverter()
		{
			return new ExpressionConverter();
		}

		public ExpressionConverter ExpressionConverter
		{
			get
			{
				// The converter is created on first access through the virtual factory, so a
				// subclass's override is used; no lock guards this step.
				if (_expressionConverter == null)
				{
					_expressionConverter = CreateExpressionConverter();
				}
				return _expressionConverter;
			}
		}

		public string Name
		{
			get { return _name; }
			protected internal set { _name = value; }
		}

		public ILocalTypeCollection LocalTypes => _types;

		public LocalTypeCollection GetTypes()
		{
			return _types;
		}

		public abstract UserTypeName CreateLocalTypeName(string typeName, TypeStructure typeStructure);

		private readonly string xmlName = "Name";

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString(xmlName, Name);
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			Name = reader.GetAttribute(xmlName);
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			BeforeWriteTypes(writer);
			_types.WriteXml(writer);
		}

		protected virtual void BeforeWriteTypes(XmlWriter writer) {}

		/// <summary>
		/// BeforeReadTypes must consume exactly what BeforeWriteTypes wrote, because the types are
		/// read straight after it from the same reader.
		/// </summary>
		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			BeforeReadTypes(reader);
			_types.ReadXml(reader);
		}

		protected virtual void BeforeReadTypes(XmlReader reader) {}

		public string WriteToString()
		{
			StringBuilder s = new StringBuilder();
			using (XmlWriter xmlWriter = XmlWriter.Create(s, GetXmlWriterSettings()))
			{
				WriteXml(xmlWriter);
			}

			return s.ToString();
		}

		private static XmlWriterSettings GetXmlWriterSettings()
		{
			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			{
				xmlWriterSettings.Indent = false;
				xmlWriterSettings.Encoding = Encoding.Unicode;
				xmlWriterSettings.OmitXmlDeclaration = true;
			}
			return xmlWriterSettings;
		}

		public void WriteCompressedToStream(Stream targetStream)
		{
			// Disposing the GZipStream also closes targetStream, since it is made without
			// leaveOpen. The XML writer is disposed first, so its output is flushed into the
			// compressor.
			using (GZipStream zipStream = new GZipStream(targetStream, CompressionMode.Compress))
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(zipStream, GetXmlWriterSettings()))
				{
					this.WriteXml(xmlWriter);
				}
			}
		}
	}
}
