/*
 * Holds a category button's display settings as a serializable data contract: horizontal and
 * vertical text alignment, text margin, border colour and width, corner radius, rich text and
 * font. Serialization or calling code sets these members directly. The methods read them back.
 * Each *Defined method returns the member through an out parameter, and its flag is false when
 * that member is null. Maximize first runs the base class logic and then the rich text's Maximize.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// The serializer uses this namespace in element names, so payloads written under a different
	/// namespace will not bind to this type.
	/// </summary>
	[DataContract(Namespace = "http://schemas.example/dataentry/2016/03")]
	public class CategoryButton201603 : CategoryControl201603, ICategoryButton5, ICategoryButtonExplicit, IHasFont
	{
		/// <summary>
		/// This is a value type, as its use inside Nullable shows, so it is never null. A missing
		/// serialized member leaves its default value.
		/// </summary>
		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }

		[DataMember]
		public VerticalAlignment VerticalTextAlignment { get; set; }

		[DataMember]
		public Thickness TextMargin { get; set; }

		[DataMember]
		public Color BorderColor { get; set; }

		/// <summary>
		/// The serialized member has the concrete RichText201603 type; GetText hands it out as
		/// IRichText.
		/// </summary>
		[DataMember]
		public RichText201603 Text { get; set; }

		[DataMember]
		public Thickness BorderWidth { get; set; }

		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		[DataMember]
		public FontInfo Font { get; set; }

		public override ControlKind201603 Kind
		{
			get { return ControlKind201603.CategoryButton; }
		}

		#region IHasGetHorizontalTextAlignment members

		/// <summary>
		/// The Nullable returned here always has a value, because the property it wraps is
		/// non-nullable.
		/// </summary>
		public Nullable<HorizontalAlignment> GetHorizontalTextAlignment()
		{
			return new Nullable<HorizontalAlignment>(this.HorizontalTextAlignment);
		}

		#endregion

		#region IHasHorizontalTextAlignment members

		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = value;
		}

		#endregion

		#region IHasText members

		/// <summary>
		/// The result is null when Text was never set.
		/// </summary>
		public IRichText GetText()
		{
			return this.Text;
		}

		#endregion

		/// <summary>
		/// The order is base class first, then the text. When Text is null, only the base step
		/// runs.
		/// </summary>
		public override void Maximize()
		{
			base.Maximize();

			if (this.Text != null)
			{
				this.Text.Maximize();
			}
		}

		#region IHasBorderColorDefined methods

		/// <summary>
		/// The property is copied out unchanged, and the flag is true only when it is non-null.
		/// BorderWidthDefined, TextMarginDefined and CornerRadiusDefined apply the same null test.
		/// </summary>
		public bool BorderColorDefined(out Color borderColor)
		{
			borderColor = this.BorderColor;
			return borderColor != null;
		}

		#endregion

		#region IHasBorderWidthDefined methods

		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			borderWidth = this.BorderWidth;
			return borderWidth != null;
		}

		#endregion

		#region IHasTextMarginDefined methods

		public bool TextMarginDefined(out Thickness textMargin)
		{
			textMargin = this.TextMargin;
			return textMargin != null;
		}

		#endregion

		#region IHasVerticalTextAlignmentDefined methods

		/// <summary>
		/// Always returns true, because vertical alignment has no undefined state in this class.
		/// </summary>
		public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
		{
			alignment = this.VerticalTextAlignment;
			return true;
		}

		#endregion

		#region IHasCornerRadiusDefined methods

		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			cornerRadius = this.CornerRadius;
			return cornerRadius != null;
		}

		#endregion
	}
}
