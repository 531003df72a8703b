/*
 * Name-scope definition that adds a texts collection, kept in child slot 0, and an IsEmbedded
 * flag. The texts are written, read and validated after the base start children. The flag is
 * serialized as an optional attribute and fed into the block's checksum.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	internal class BlockDefinition : NameScopeDefinition, IBlockDefinition
	{
		public BlockDefinition()
		{
			texts = new TextCollection();
			texts.SetDefinitionsContext(this);
		}

		public ITextCollection Texts
		{
			get { return texts; }
		}

		public override DefinitionStructure DefinitionStructure
		{
			get { return DefinitionStructure.Block; }
		}

		private TextCollection texts
		{
			get { return _children.GetItem(0) as TextCollection; }
			set { _children.SetItem(0, value); }
		}

		protected internal override void WriteStartChildren(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteStartChildren(writer, settings);
			texts.WriteXml(writer, settings, true);
		}

		protected internal override bool ReadStartChildren(XmlReader reader)
		{
			// do not use '||' to assure Texts will be read.
			return base.ReadStartChildren(reader) | texts.ReadXml(reader, true);
		}

		protected override void ValidateStartChildren()
		{
			base.ValidateStartChildren();
			ValidateChild(Texts, "Texts", 0);
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			// The attribute is written only when true, and ReadXmlAttributes treats an absent
			// attribute as false, so both cases round-trip.
			if (IsEmbedded)
			{
				writer.WriteAttributeString(XmlIsEmbeddedName, XmlConvert.ToString(IsEmbedded));
			}
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			string text;
			// The bool result tells whether the attribute exists, and only then is its text
			// parsed. A missing attribute therefore leaves the flag false.
			_isEmbedded = XmlMetaConvert.GetAttributeEx(reader, XmlIsEmbeddedName, out text);

			if (_isEmbedded)
			{
				_isEmbedded = XmlConvert.ToBoolean(text);
			}
		}

		/// <summary>
		/// Slot 0 of _children is taken by the texts collection, so child numbering for this type
		/// starts at 1.
		/// </summary>
		protected override int StartChildIndex
		{
			get { return 1; }
		}

		public bool IsEmbedded
		{
			get { return _isEmbedded; }
			set { _isEmbedded = value; }
		}

		private bool _isEmbedded;

		private const string XmlIsEmbeddedName = "IsEmbedded";

		internal void UpdateChecksum(Checksum checksum)
		{
			definitions.UpdateChecksum(checksum);
			checksum.Next(IsEmbedded);
		}
	}
}
