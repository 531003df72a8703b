/*
 * Declares serializable data-contract classes for text, time, video, check-box and radio-button
 * controls, with one class per schema version. Each class carries its own XML namespace and
 * overrides Kind to return one fixed member of that version's kind enumeration. Newer versions
 * move to newer base classes and kind enums, and may add members of their own: watermark fields,
 * appearance, font names, media source and URI, or a system-text map. The two text controls differ
 * in how they read alignment. TextControl201603 keeps alignment in its own serialized properties,
 * while TextControl201606 looks alignment up as named style properties through GetProperty and
 * unwraps their typed values.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Text control that stores its font, rich text and both alignments as plain serialized
	/// members, so its alignment methods only read or write those properties. The namespace string
	/// is part of the data contract: data written under one namespace is not read into a class
	/// declared with another, so changing it stops existing data from loading.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/03")]
	public class TextControl201603 : BaseControl201603, ITextControl5, ITextControlExplicit, ITextControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasGetHorizontalTextAlignment, IBaseControlExplicit, IHasGetBackground, IHasHorizontalTextAlignmentBase, IHasHorizontalTextAlignment, IHasVerticalTextAlignment, IHasVerticalTextAlignmentDefined, IHasFont {
		/// <summary>
		/// The explicit Name fixes the element name, so renaming the C# property leaves the
		/// serialized form unchanged. This holds for every DataMember with a Name in this file.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Font")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font {
			get;
			set;
		}
		
		/// <summary>
		/// A non-nullable enum always holds some value. If the element is missing from the input,
		/// the property keeps the enum default, and GetHorizontalTextAlignment reports that default
		/// as the alignment.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="HorizontalTextAlignment")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment HorizontalTextAlignment {
			get;
			set;
		}
		
		/// <summary>
		/// There is no DataMember attribute and no setter, so this class never writes the kind and
		/// it cannot change; it follows from the class alone.
		/// </summary>
		public override ControlKind201603 Kind {
			get {
				return ControlKind201603.Text;
			}
		}
		
		/// <summary>
		/// May be null. GetText passes null through, and Maximize checks for null before it calls
		/// into the text.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Text")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText201603 Text {
			get;
			set;
		}
		
		/// <summary>
		/// Read by VerticalTextAlignmentDefined. Like the horizontal value, it is a plain enum with
		/// no unset state.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="VerticalTextAlignment")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment VerticalTextAlignment {
			get;
			set;
		}
		
		#region Text alignment
		
		// IHasGetHorizontalTextAlignment
		
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment? GetHorizontalTextAlignment ()
		{
			// The stored enum is wrapped in a nullable, so this version never returns null.
			// TextControl201606 does return null when it finds no alignment property.
			return HorizontalTextAlignment;
		}
		
		// IHasHorizontalTextAlignment
		
		public void SetHorizontalTextAlignment (global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment value)
		{
			// TextControl201606 has no matching setter, because it takes alignment from style
			// properties rather than from a member of its own.
			HorizontalTextAlignment = value;
		}
		
		// IHasVerticalTextAlignmentDefined
		public bool VerticalTextAlignmentDefined (out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment alignment)
		{
			// Always reports the alignment as defined, because the property has no unset state. A
			// value that was never written still yields the enum default with a true result.
			alignment = VerticalTextAlignment;
			return true;
		}
		#endregion

		#region IHasGetText implementation
		
		/// <summary>
		/// Returns the RichText201603 through the shared IRichText interface, including null when
		/// no text is set.
		/// </summary>
		public global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IRichText GetText ()
		{
			return Text;
		}
		#endregion
		/// <summary>
		/// The base Maximize runs first, then the text's own Maximize. When Text is null that
		/// second step is skipped, so no null dereference occurs.
		/// </summary>
		public override void Maximize () {
			base.Maximize ();
			if (Text != null) {
				Text.Maximize ();
			}
		}
		
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// In this version alignment is no longer a member of its own. Both alignment readers look up
	/// named style properties and unwrap their typed values, and a missing or differently typed
	/// property reads as not set. The class adds FontName next to Font, and its interface list
	/// contains none of the Explicit interfaces that TextControl201603 declares.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/06")]
	public class TextControl201606 : BaseControl201606, ITextControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasGetHorizontalTextAlignment, IHasFont, IHasFontName, IHasVerticalTextAlignmentDefined {
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Font")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font {
			get;
			set;
		}
		
		/// <summary>
		/// Serialized as its own element next to Font. Nothing here derives one from the other or
		/// keeps them in step, so the two can disagree.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="FontName")]
		public string FontName {
			get;
			set;
		}
		
		/// <summary>
		/// Marked as a data member, so the kind is written out. The empty setter only lets the
		/// serializer treat the property as read-write: whatever value comes back on input is
		/// discarded, and the getter keeps returning the Text kind.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public override ControlKind201606 Kind {
			get {
				return ControlKind201606.Text;
			}
			set {
			}
		}
		
		/// <summary>
		/// May be null. GetText returns it as is, and Maximize skips it when null.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Text")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText201606 Text {
			get;
			set;
		}
		
		#region Text alignment
		
		// IHasGetHorizontalTextAlignment
		
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment? GetHorizontalTextAlignment ()
		{
			// The string must match the name under which the property is stored. If GetProperty
			// yields null, the method returns null.
			global::PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle valueProperty = GetProperty ("HorizontalTextAlignment");
			if (valueProperty != null) {
				// The as cast yields null for a value of any other type. A property holding
				// something other than HorizontalAlignmentPropertyValue201606 therefore counts as
				// unset instead of throwing.
				global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.HorizontalAlignmentPropertyValue201606 alignmentValue = valueProperty.Value as global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.HorizontalAlignmentPropertyValue201606;
				if (alignmentValue != null) {
					return alignmentValue.Value;
				}
			}
			// Reached when the property is missing or holds another value type. Null tells callers
			// that no horizontal alignment is defined.
			return null;
		}
		
		// IHasVerticalTextAlignmentDefined
		public bool VerticalTextAlignmentDefined (out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment alignment)
		{
			// Same lookup pattern as the horizontal case, keyed by the name VerticalTextAlignment.
			global::PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle valueProperty = GetProperty ("VerticalTextAlignment");
			if (valueProperty != null) {
				global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.VerticalAlignmentPropertyValue201606 alignmentValue = valueProperty.Value as global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.VerticalAlignmentPropertyValue201606;
				if (alignmentValue != null) {
					// The out value and the true result are set together, and only when a typed
					// alignment value is found.
					alignment = alignmentValue.Value;
					return true;
				}
			}
			
			// An out parameter must be assigned on every path, so the failing path stores the enum
			// default. Callers should use that value only when the method returns true.
			alignment = default (global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment);
			return false;
		}
		#endregion

		#region IHasGetText implementation
		
		/// <summary>
		/// Returns the RichText201606 through the shared IRichText interface, passing null through
		/// unchanged.
		/// </summary>
		public global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IRichText GetText ()
		{
			return Text;
		}
		#endregion
		/// <summary>
		/// Same order as TextControl201603: the base first, then the text when it is present.
		/// </summary>
		public override void Maximize () {
			base.Maximize ();
			if (Text != null) {
				Text.Maximize ();
			}
		}
		
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Earliest time control. It declares nothing but its kind, so every other member it serializes
	/// comes from InputControl.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/03")]
	public class TimeControl : InputControl, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground {
		/// <summary>
		/// Written on output because of the DataMember mark, but the empty setter drops the value
		/// on input. The getter fixes the kind to the time control.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public override ControlKind Kind {
			get {
				return ControlKind.TimeControl;
			}
			set {
			}
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Adds a watermark text and its font on top of InputControl2. Kind here has neither a
	/// DataMember mark nor a setter, so this class does not write it.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/09")]
	public class TimeControl2 : InputControl2, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark {
		public override ControlKind2 Kind {
			get {
				return ControlKind2.TimeControl;
			}
		}
		
		/// <summary>
		/// Plain string that may be null or empty. No check is applied here.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		/// <summary>
		/// Font used for the watermark, held apart from other font data and possibly null.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Adds Appearance to the watermark members of the previous version. The later time controls
	/// repeat these three members and differ mostly in base class, kind enum and namespace.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/12")]
	public class TimeControl3 : InputControl3, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		public override ControlKind3 Kind {
			get {
				return ControlKind3.TimeControl;
			}
		}
		
		#region IHasWatermark implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		/// <summary>
		/// TimeControlAppearance enum. If it is absent from the input, it stays at the enum
		/// default.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same members as TimeControl3, moved onto InputControl4 and ControlKind4.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/03")]
	public class TimeControl4 : InputControl4, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		/// <summary>
		/// TimeControl5 and TimeControl6 return this same ControlKind4 value, so Kind alone cannot
		/// tell the three apart; the concrete type or its namespace has to.
		/// </summary>
		public override ControlKind4 Kind {
			get {
				return ControlKind4.TimeControl;
			}
		}
		
		#region IHasWatermark implementation
		
		/// <summary>
		/// Keeps the element name used by the earlier versions, so the watermark appears under the
		/// same name across schemas.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		/// <summary>
		/// Same appearance member as in TimeControl3, with the same name on the wire.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// This type uses the same ControlKind4 value as TimeControl4, in the 2014/06 namespace of
	/// version 5.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/06")]
	public class TimeControl5 : InputControl5, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		public override ControlKind4 Kind {
			get {
				return ControlKind4.TimeControl;
			}
		}
		
		#region IHasWatermark implementation
		
		/// <summary>
		/// Declared again on this class, not inherited from TimeControl4, because the two types
		/// share no base beyond their interfaces.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Derives from InputControl6 but still reports a ControlKind4 value, the same as TimeControl4
	/// and TimeControl5.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/09")]
	public class TimeControl6 : InputControl6, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		public override ControlKind4 Kind {
			get {
				return ControlKind4.TimeControl;
			}
		}
		#region IHasWatermark implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		/// <summary>
		/// Nullable reference. A missing element leaves it null, so readers must allow for that.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// First time control on a BorderInputControl base and the first on ControlKind5. Its own
	/// members match those of the previous versions.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/12")]
	public class TimeControl7 : BorderInputControl7, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		/// <summary>
		/// ControlKind5 gives this kind a value distinct from the ControlKind4 shared by versions 4
		/// to 6.
		/// </summary>
		public override ControlKind5 Kind {
			get {
				return ControlKind5.TimeControl;
			}
		}
		
		#region IHasWatermark implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Moves to BorderInputControl8 and ControlKind8 and keeps the watermark, watermark font and
	/// appearance members.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2015/06")]
	public class TimeControl8 : BorderInputControl8, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		public override ControlKind8 Kind {
			get {
				return ControlKind8.TimeControl;
			}
		}
		
		#region IHasWatermark implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same member set as TimeControl8, on BorderInputControl201511 and ControlKind201511.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2015/11")]
	public class TimeControl201511 : BorderInputControl201511, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		public override ControlKind201511 Kind {
			get {
				return ControlKind201511.TimeControl;
			}
		}
		
		#region IHasWatermark implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same member set again, on BorderInputControl201603 and ControlKind201603.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/03")]
	public class TimeControl201603 : BorderInputControl201603, ITimeControlExplicit, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IInputControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasWatermark, IHasTimeControlAppearance {
		public override ControlKind201603 Kind {
			get {
				return ControlKind201603.TimeControl;
			}
		}
		
		#region IHasWatermark implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Last time control here. Its interface list drops the Explicit interfaces, Kind is marked as
	/// a data member again, and WatermarkFontName is added through IHasWaterMarkFontName.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/06")]
	public class TimeControl201606 : BorderInputControl201606, ITimeControl, IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IHasWatermark, IHasWaterMarkFontName, IHasTimeControlAppearance {
		/// <summary>
		/// As in the other 201606 classes, the kind is written out but ignored on input, because
		/// the setter discards the value.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public override ControlKind201606 Kind {
			get {
				return ControlKind201606.TimeControl;
			}
			set {
			}
		}
		
		#region IHasWatermark implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Watermark")]
		public string Watermark {
			get;
			set;
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFont")]
		public global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont {
			get;
			set;
		}
		#endregion
		#region IHasTimeControlAppearance implementation
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Appearance")]
		public global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance {
			get;
			set;
		}
		#endregion
		/// <summary>
		/// Font name kept next to WatermarkFont. Nothing here derives one from the other, so they
		/// can disagree.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="WatermarkFontName")]
		public string WatermarkFontName {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Video control with no members of its own beyond the kind, so anything it serializes comes
	/// from BaseControl201511.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2015/11")]
	public class VideoControl201511 : BaseControl201511, IVideoControlExplicit, IVideoControl, IBaseControl, IHasBackgroundDefined, IBaseControlExplicit, IHasGetBackground {
		public override ControlKind201511 Kind {
			get {
				return ControlKind201511.VideoControl;
			}
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Adds a media source string and an autoplay flag to the earlier video control.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/03")]
	public class VideoControl201603 : BaseControl201603, IVideoControlExplicit, IVideoControl, IBaseControl, IHasBackgroundDefined, IBaseControlExplicit, IHasGetBackground, IHasSource, IHasAutoPlay {
		/// <summary>
		/// Plain bool, so a missing element reads as false.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AutoPlay")]
		public bool AutoPlay {
			get;
			set;
		}
		
		public override ControlKind201603 Kind {
			get {
				return ControlKind201603.VideoControl;
			}
		}
		
		/// <summary>
		/// Source string with no format or null check applied here.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Source")]
		public string Source {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Adds a URI string next to Source through IHasURI. The two are independent members, and
	/// nothing here decides between them when both are set.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/06")]
	public class VideoControl201606 : BaseControl201606, IVideoControl, IBaseControl, IHasBackgroundDefined, IHasSource, IHasAutoPlay, IHasURI {
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="AutoPlay")]
		public bool AutoPlay {
			get;
			set;
		}
		
		/// <summary>
		/// Written on output but ignored on input, because the setter is empty.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public override ControlKind201606 Kind {
			get {
				return ControlKind201606.VideoControl;
			}
			set {
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Source")]
		public string Source {
			get;
			set;
		}
		
		/// <summary>
		/// The explicit upper-case element name must stay as is for stored data to map back onto
		/// this property.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="URI")]
		public string URI {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// First check-box category control. Besides the kind, it serializes a string-to-string map.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/03")]
	public class CategoryCheckBox : CategoryControl, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground {
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public override ControlKind Kind {
			get {
				return ControlKind.CategoryCheckBox;
			}
			set {
			}
		}
		
		/// <summary>
		/// A DataMember without a Name takes its element name from the property, so renaming
		/// SystemTexts changes the serialized form. Nothing here assigns the map, so readers should
		/// allow for null.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Lists IHasButtonSize but declares no button-size member itself.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/09")]
	public class CategoryCheckBox2 : CategoryControl2, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		/// <summary>
		/// Not marked as a data member, unlike the Kind of CategoryCheckBox, so this class does not
		/// write the kind.
		/// </summary>
		public override ControlKind2 Kind {
			get {
				return ControlKind2.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same member set as CategoryCheckBox2, on CategoryControl3 and ControlKind3.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/12")]
	public class CategoryCheckBox3 : CategoryControl3, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind3 Kind {
			get {
				return ControlKind3.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same member set, on CategoryControl4 and ControlKind4.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/03")]
	public class CategoryCheckBox4 : CategoryControl4, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind4 Kind {
			get {
				return ControlKind4.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/06")]
	public class CategoryCheckBox5 : CategoryControl5, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		/// <summary>
		/// Returns the same ControlKind4 value as CategoryCheckBox4 and CategoryCheckBox6, so Kind
		/// does not separate these versions.
		/// </summary>
		public override ControlKind4 Kind {
			get {
				return ControlKind4.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Derives from CategoryControl6 but still uses ControlKind4.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/09")]
	public class CategoryCheckBox6 : CategoryControl6, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind4 Kind {
			get {
				return ControlKind4.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Moves to CategoryControl7 and ControlKind5 and keeps SystemTexts.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/12")]
	public class CategoryCheckBox7 : CategoryControl7, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind5 Kind {
			get {
				return ControlKind5.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same member set, on CategoryControl8 and ControlKind8.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2015/06")]
	public class CategoryCheckBox8 : CategoryControl8, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind8 Kind {
			get {
				return ControlKind8.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same member set, on CategoryControl201511 and ControlKind201511.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2015/11")]
	public class CategoryCheckBox201511 : CategoryControl201511, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind201511 Kind {
			get {
				return ControlKind201511.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same member set, on CategoryControl201603 and ControlKind201603.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/03")]
	public class CategoryCheckBox201603 : CategoryControl201603, ICategoryCheckBoxExplicit, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind201603 Kind {
			get {
				return ControlKind201603.CategoryCheckBox;
			}
		}
		
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Drops the Explicit interfaces from the list and marks Kind as a data member again, as the
	/// other 201606 classes do.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2016/06")]
	public class CategoryCheckBox201606 : CategoryControl201606, ICategoryCheckBox, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, IHasButtonSize {
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public override ControlKind201606 Kind {
			get {
				return ControlKind201606.CategoryCheckBox;
			}
			set {
			}
		}
		
		/// <summary>
		/// Key lookups use the dictionary's comparer, which is ordinal and case-sensitive when the
		/// map is built with the parameterless constructor. For example, keys differing only in
		/// letter case are separate entries.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public global::System.Collections.Generic.Dictionary<string, string> SystemTexts {
			get;
			set;
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Radio-button counterpart of CategoryCheckBox. It has no SystemTexts map and declares only
	/// its kind.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/03")]
	public class CategoryRadioButton : CategoryControl, ICategoryRadioButtonExplicit, ICategoryRadioButton, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground {
		/// <summary>
		/// Written on output, with the empty setter discarding any value read back.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute]
		public override ControlKind Kind {
			get {
				return ControlKind.CategoryRadioButton;
			}
			set {
			}
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Lists IHasButtonSize like CategoryCheckBox2 but still declares only the kind.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/09")]
	public class CategoryRadioButton2 : CategoryControl2, ICategoryRadioButtonExplicit, ICategoryRadioButton, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind2 Kind {
			get {
				return ControlKind2.CategoryRadioButton;
			}
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same as CategoryRadioButton2, on CategoryControl3 and ControlKind3.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2013/12")]
	public class CategoryRadioButton3 : CategoryControl3, ICategoryRadioButtonExplicit, ICategoryRadioButton, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind3 Kind {
			get {
				return ControlKind3.CategoryRadioButton;
			}
		}
	}
}
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls {
	
	
	/// <summary>
	/// Same again, on CategoryControl4 and ControlKind4.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.example/dataentry/2014/03")]
	public class CategoryRadioButton4 : CategoryControl4, ICategoryRadioButtonExplicit, ICategoryRadioButton, ICategoryControl, IBaseControl, IHasBackgroundDefined, global::PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference, ICategoryControlExplicit, IBaseControlExplicit, IHasGetBackground, IHasButtonSize {
		public override ControlKind4 Kind {
			get {
				return ControlKind4.CategoryRadioButton;
			}
		}
	}
}
