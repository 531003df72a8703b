/*
 * A text built from an ordered list of elements: constant strings and variable references. Init
 * fills the elements from an expression after handing them this text's MetaEntity and ObjectScope,
 * and the two setters keep them in step afterwards. The elements are serialized after the base
 * text's elements, and each one adds to the checksum after the base text.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	internal class ComposedText : Text, IComposedText
	{
		private TextElementCollection _textElements;


		internal ComposedText()
		{
			_textElements = new TextElementCollection();
		}


		public override TextType TextType { get { return PritaNor.Blaise.Meta.Runtime.Texts.TextType.Composed; } }


		#region IComposedText Members

		public ITextElementCollection TextElements
		{
			get { return _textElements; }
			internal set { _textElements = value as TextElementCollection; }
		}

		#endregion


		/// <summary>
		/// Entity and scope are passed on before Init so the elements have them while they are
		/// built from the expression.
		/// </summary>
		internal void Init(IExpression oldExpression)
		{
			_textElements.MetaEntity = this.MetaEntity;
			_textElements.ObjectScope = this.ObjectScope;
			_textElements.Init(oldExpression, false);
		}


		#region XmlElements override

		/// <summary>
		/// Reads the base elements first to match the write order in WriteXmlElements.
		/// </summary>
		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			_textElements.ReadXml(reader);
		}


		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			_textElements.WriteXml(writer);
		}

		#endregion

		#region IMetaEntityScopeItem Members

		public override BasePreparedMetaEntity MetaEntity
		{
			get
			{
				return base.MetaEntity;
			}
			set
			{
				base.MetaEntity = value;
				_textElements.MetaEntity = this.MetaEntity;
			}
		}

		public override IObjectScope ObjectScope
		{
			get
			{
				return base.ObjectScope;
			}
			set
			{
				base.ObjectScope = value;
				_textElements.ObjectScope = this.ObjectScope;
			}
		}

		#endregion


		/// <summary>
		/// Puts " + " before every element except the first. Constants are quoted in single quotes
		/// and variables are written by name; null elements are skipped.
		/// </summary>
		private static void AddString(System.Text.StringBuilder builder, TextElement element)
		{
			if (element != null)
			{
				if (builder.Length > 0)
					builder.Append(" + ");
				switch (element.Structure)
				{
					case TextElementStructure.Constant:
						builder.Append("'" + (element as ConstantTextElement).Text + "'");
						break;
					case TextElementStructure.Variable:
						builder.Append((element as VariableTextElement).Name.ToString());
						break;
				}
			}
		}


		/// <summary>
		/// For a constant "Age: " followed by variable Age, the result is 'Age: ' + Age.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			foreach (TextElement element in _textElements)
			{
				AddString(builder, element);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Base text first, then elements in list order, so reordering the elements changes the
		/// checksum.
		/// </summary>
		protected internal override void UpdateChecksum(Checksum checksum)
		{
			base.UpdateChecksum(checksum);
			foreach (TextElement element in this._textElements)
			{
				element.UpdateChecksum(checksum);
			}
		}
	}
}
