/*
 * Holds a category button's serializable settings: horizontal and vertical text alignment, text
 * margin, border colour and width, corner radius and rich text. Unlike the other alignment
 * members, horizontal text alignment is nullable here, so it can be genuinely absent. The getter
 * returns it unchanged, and the setter always stores a value. Each *Defined method copies a member
 * to its out parameter and returns false when that member is null.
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
	/// Changing this contract namespace changes the serialized element names and breaks reading
	/// data already written with it.
	/// </summary>
	[DataContract(Namespace = "http://schemas.example/dataentry/2014/03")]
	public class CategoryButton4 : CategoryControl4, ICategoryButtonExplicit
	{
		/// <summary>
		/// Nullable, so a payload without this member leaves it null. GetHorizontalTextAlignment
		/// then returns null rather than a default alignment.
		/// </summary>
		[DataMember]
		public Nullable<HorizontalAlignment> HorizontalTextAlignment { get; set; }

		[DataMember]
		public VerticalAlignment VerticalTextAlignment { get; set; }

		[DataMember]
		public Thickness TextMargin { get; set; }

		[DataMember]
		public Color BorderColor { get; set; }

		/// <summary>
		/// Serialized as the concrete RichText4; GetText exposes it as IRichText.
		/// </summary>
		[DataMember]
		public RichText4 Text { get; set; }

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
		/// Passes the nullable through as is, so callers must handle the no-value case.
		/// </summary>
		public Nullable<HorizontalAlignment> GetHorizontalTextAlignment()
		{
			return this.HorizontalTextAlignment;
		}

		#endregion

		#region IHasHorizontalTextAlignment members

		/// <summary>
		/// Wraps the value, so after any call the property has a value; no call here resets it to
		/// null.
		/// </summary>
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
			this.HorizontalTextAlignment = new Nullable<HorizontalAlignment>(value);
		}

		#endregion

		#region IHasText members

		public IRichText GetText()
		{
			return this.Text;
		}

		#endregion

		#region IHasBorderColorDefined members

		/// <summary>
		/// The flag is true only when BorderColor is non-null, and the out value is the property
		/// unchanged. The border width, text margin and corner radius methods follow this rule too.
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
		/// Returns true for every value, because the vertical alignment member cannot be null.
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
