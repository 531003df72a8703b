/*
 * Holds a category button's display settings as a data contract: horizontal and vertical text
 * alignment, text margin, border colour and width, corner radius and rich text. These are plain
 * settable members filled by the serializer or by callers. The methods read them back. Each
 * *Defined method copies one member to an out parameter and returns false when it is null. The
 * horizontal alignment getter always returns a value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// This namespace appears in every serialized element name, so changing it breaks
	/// deserialization of data written with it.
	/// </summary>
	[DataContract(Namespace = "http://schemas.example/dataentry/2014/09")]
	public class CategoryButton6 : CategoryControl6, ICategoryButton5, ICategoryButtonExplicit
	{
		/// <summary>
		/// A value type, as its use in Nullable shows, so it cannot be null. When the payload lacks
		/// it, it keeps its default.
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
		/// Serialized as the concrete RichText6 and exposed by GetText as IRichText.
		/// </summary>
		[DataMember]
		public RichText6 Text { get; set; }

		[DataMember]
		public Thickness BorderWidth { get; set; }

		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		public override ControlKind4 Kind
		{
			get { return ControlKind4.CategoryButton; }
		}

		#region IHasGetHorizontalTextAlignment members

		/// <summary>
		/// The wrapped property is non-nullable, so the returned Nullable always holds a value.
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
		/// Null when the Text member was not set.
		/// </summary>
		public IRichText GetText()
		{
			return this.Text;
		}

		#endregion

		#region IHasBorderColorDefined members

		/// <summary>
		/// The property is copied unchanged, and true is returned only when it is non-null. The
		/// border width, text margin and corner radius checks below do the same.
		/// </summary>
		public bool BorderColorDefined(out Color borderColor)
		{
			borderColor = this.BorderColor;
			return borderColor != null;
		}

		#endregion

		#region IHasBorderWidthDefined members

		public bool BorderWidthDefined(out Thickness borderWidth)
		{
			borderWidth = this.BorderWidth;
			return borderWidth != null;
		}

		#endregion

		#region IHasTextMarginDefined members

		public bool TextMarginDefined(out Thickness textMargin)
		{
			textMargin = this.TextMargin;
			return textMargin != null;
		}

		#endregion

		#region IHasVerticalTextAlignmentDefined members

		/// <summary>
		/// The result is true whatever the alignment is, since the member cannot be missing.
		/// </summary>
		public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment)
		{
			alignment = this.VerticalTextAlignment;
			return true;
		}

		#endregion

		#region IHasCornerRadiusDefined members

		public bool CornerRadiusDefined(out CornerRadius cornerRadius)
		{
			cornerRadius = this.CornerRadius;
			return cornerRadius != null;
		}

		#endregion
	}
}
