/*
 * Builds a named classification level whose only child is its text collection, read and written
 * after the base elements. The static ReadStartElement lets the level collection test the reader's
 * position before it creates a level.
 */
using PritaNor.Blaise.API.Meta;
using System.Xml        ;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ClassificationLevel : NamedMetaObject, IClassificationLevel
	{
		private const string XmlElementName = "ClassificationLevel";
		TextCollection _texts;

		internal ClassificationLevel()
		{
			this._texts = new TextCollection();
			_texts.SetOwner(this);
		}

		/// <summary>
		/// Returns a new SingleChild wrapper around the texts on every read.
		/// </summary>
		public override IChildren Children
		{
			get
			{
				return new SingleChild(_texts);
			}
		}
		
		public override IMetaObject FirstChild
		{
			get
			{
				return Texts;
			}
		}
		#region Classification level members
		public ITextCollection Texts
		{
			get
			{
				return _texts;
			}
		}

		protected internal override string XmlStartElementName
		{
			get
			{
				return XmlElementName;
			}
		}

		protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);
		}

		/// <summary>
		/// The result reports only whether texts were read; the base result is ignored.
		/// </summary>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			return this._texts.ReadXml(reader, true);
		}
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			_texts.WriteXml(writer, settings, true);
		}
		#endregion

	}
}
