#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Json;
	using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
	using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
	using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
	using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
	using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
	using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
	using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
	using PritaNor.Blaise.Runtime.DataContract.Common.State;
	using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
	using PritaNor.Blaise.Runtime.DataContract.DataEntry;
	using PritaNor.Blaise.Runtime.DataContract.Resource;
	using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
	
	/// <summary>
	/// Each version sits in its own schema namespace, so payloads from different versions never
	/// deserialize into one another; a new version needs a new namespace.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/09")]
	public class ParallelButton6 : BindableButton6, IParallelButton5, IParallelButtonExplicit
	{
		/// <see cref="ControlKind4.ParallelButton"/>
		public override ControlKind4 Kind
		{
		    // Kind has no setter and is not a data member here, so it is not written out and
		    // always comes from the class itself.
		    get { return ControlKind4.ParallelButton; }
		}

		/// <summary>
		/// The block reference information for control. May be null.
		/// </summary>
		[DataMember]
		public ParallelReference2 Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/12")]
	public class ParallelButton7 : BindableButton7, IParallelButton5, IParallelButtonExplicit
	{
		/// <see cref="ControlKind5.ParallelButton"/>
		public override ControlKind5 Kind
		{
		    get { return ControlKind5.ParallelButton; }
		}
		
		/// <summary>
		/// The block reference information for control. May be null.
		/// </summary>
		[DataMember]
		public ParallelReference2 Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/06")]
	public class ParallelButton8 : BindableButton8, IParallelButton5, IParallelButtonExplicit
	{
		/// <see cref="ControlKind8.ParallelButton"/>
		public override ControlKind8 Kind
		{
		    get { return ControlKind8.ParallelButton; }
		}
		
		/// <summary>
		/// The block reference information for control. May be null.
		/// </summary>
		[DataMember]
		public ParallelReference2 Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/11")]
	public class ParallelButton201511 : BindableButton201511, IParallelButton5, IParallelButtonExplicit
	{
		/// <see cref="ControlKind201511.ParallelButton"/>
		public override ControlKind201511 Kind
		{
		    get { return ControlKind201511.ParallelButton; }
		}
		
		/// <summary>
		/// The block reference information for control. May be null.
		/// </summary>
		[DataMember]
		public ParallelReference2 Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2016/03")]
	public class ParallelButton201603 : BindableButton201603, IParallelButton5, IParallelButtonExplicit
	{
		/// <see cref="ControlKind201603.ParallelButton"/>
		public override ControlKind201603 Kind
		{
		    get { return ControlKind201603.ParallelButton; }
		}
		
		/// <summary>
		/// The block reference information for control. May be null.
		/// </summary>
		[DataMember]
		public ParallelReference2 Reference { get; set; }
	}

	/// <summary>
	/// From this version on, Kind is a serialized data member and the explicit parallel-button
	/// interface is no longer implemented.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2016/06")]
	public class ParallelButton201606 : BindableButton201606, IParallelButton
	{
		/// <see cref="ControlKind201606.ParallelButton"/>
		[DataMember]
		public override ControlKind201606 Kind
		{
		    get { return ControlKind201606.ParallelButton; }
		    // The setter discards its value so that Kind can be a data member, which puts the
		    // discriminator on the wire, while a deserialized object still reports ParallelButton
		    // whatever the payload says.
		    set { }
		}
		
		/// <summary>
		/// The block reference information for control. May be null.
		/// </summary>
		[DataMember]
		public ParallelReference2 Reference { get; set; }
	}
	
	/// <summary>
	/// This is the oldest response version, and the only one that writes Kind as a data member
	/// until the 2016/06 version.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2013/03")]
	public class ResponseControl : BaseControl, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind.Response"/>
		[DataMember]
		public override ControlKind Kind
		{
		    get { return ControlKind.Response; }
		    // The empty setter lets the serializer write Kind as a data member without letting
		    // incoming data change it; the kind is always Response.
		    set { }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
		
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2013/09")]
	public class ResponseControl2 : BaseControl2, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind2.Response"/>
		public override ControlKind2 Kind
		{
		    get { return ControlKind2.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2013/12")]
	public class ResponseControl3 : BaseControl3, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind3.Response"/>
		public override ControlKind3 Kind
		{
		    get { return ControlKind3.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/03")]
	public class ResponseControl4 : BaseControl4, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind4.Response"/>
		public override ControlKind4 Kind
		{
		    get { return ControlKind4.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/06")]
	public class ResponseControl5 : BaseControl5, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind4.Response"/>
		public override ControlKind4 Kind
		{
		    // This version keeps the kind enumeration of the 2014/03 schema even though its base
		    // class is newer.
		    get { return ControlKind4.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/09")]
	public class ResponseControl6 : BaseControl6, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind4.Response"/>
		public override ControlKind4 Kind
		{
		    // This version keeps the kind enumeration of the 2014/03 schema even though its base
		    // class is newer.
		    get { return ControlKind4.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/12")]
	public class ResponseControl7 : BaseControl7, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind5.Response"/>
		public override ControlKind5 Kind
		{
		    get { return ControlKind5.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/06")]
	public class ResponseControl8 : BaseControl8, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind8.Response"/>
		public override ControlKind8 Kind
		{
		    get { return ControlKind8.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/11")]
	public class ResponseControl201511 : BaseControl201511, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind201511.Response"/>
		public override ControlKind201511 Kind
		{
		    get { return ControlKind201511.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2016/03")]
	public class ResponseControl201603 : BaseControl201603, IResponseControlExplicit, IResponseControl
	{
		/// <see cref="ControlKind201603.Response"/>
		public override ControlKind201603 Kind
		{
		    get { return ControlKind201603.Response; }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	/// <summary>
	/// Like the 2016/06 parallel button, this version writes Kind out and drops the explicit
	/// response-control interface.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2016/06")]
	public class ResponseControl201606 : BaseControl201606, IResponseControl
	{
		/// <see cref="ControlKind201606.Response"/>
		[DataMember]
		public override ControlKind201606 Kind
		{
		    get { return ControlKind201606.Response; }
		    // The setter discards its value so that Kind can be a data member and be written out;
		    // deserializing never changes the kind, which stays Response.
		    set { }
		}
		
		/// <summary>
		/// The field reference information for control.
		/// </summary>
		[DataMember]
		public FieldReference Reference { get; set; }
	}
	
	/// <summary>
	/// This data contract represents a named block of rich text.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2013/09")]
	public class RichTextItem : IRichTextItem, IHasRichText2
	{
		/// <summary>
		/// The name is written as is; nothing here checks for null, empty or duplicate names.
		/// </summary>
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText2 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }
	}

	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2013/12")]
	public class RichTextItem3 : IRichTextItem, IHasRichText3
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText3 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }
	}

	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/03")]
	public class RichTextItem4 : IRichTextItem, IHasRichText4
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText4 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/06")]
	public class RichTextItem5 : IRichTextItem, IHasRichText5
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText5 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }
	}
	
	/// <summary>
	/// From this version on, the item no longer implements a version-specific rich-text interface
	/// and is used only through IRichTextItem.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/09")]
	public class RichTextItem6 : IRichTextItem
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText6 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }
	}

	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/12")]
	public class RichTextItem7 : IRichTextItem
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText7 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		/// <summary>
		/// A null text is skipped, so expanding an item that has only a name does nothing instead
		/// of failing.
		/// </summary>
		public void Maximize() { if (Text != null) Text.Maximize(); }
	}

	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/06")]
	public class RichTextItem8 : IRichTextItem
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText8 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		public void Maximize() { if (Text != null) Text.Maximize(); }
	}

	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/11")]
	public class RichTextItem201511 : IRichTextItem
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText201511 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		public void Maximize() { if (Text != null) Text.Maximize(); }
	}

	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2016/03")]
	public class RichTextItem201603 : IRichTextItem
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText201603 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		public void Maximize() { if (Text != null) Text.Maximize(); }
	}
	
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2016/06")]
	public class RichTextItem201606 : IRichTextItem
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public RichText201606 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		public void Maximize() { if (Text != null) Text.Maximize(); }
	}

	/// <summary>
	/// Common implementation for RouteItemsErrorText types.
	/// Not meant for direct use, use subtypes instead.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2014/12"), 
	KnownType(typeof(GroupErrorText)), 
	KnownType(typeof(PageErrorText))]
	public abstract class RouteItemsErrorText : BaseControl7, IRouteItemsErrorTextExplicit, IRouteItemsErrorText
	{
		[DataMember]
		public RichText7 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }

		// Partially implements IHasGetHorizontalTextAlignment method
		public HorizontalAlignment? GetHorizontalTextAlignment() { 
		    // The nullable return is never null here, because the stored alignment is a plain
		    // enum; a caller checking for null to detect an unset alignment will never see that
		    // case.
		    return this.HorizontalTextAlignment; 
		}

		// Partially implements IHasSetHorizontalTextAlignment method
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
		    this.HorizontalTextAlignment = value;
		}

		[DataMember]
		public VerticalAlignment VerticalTextAlignment { get; set; }

		// Implements IHasVerticalTextAlignmentDefined method
		public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment) {
		    // The value is always reported as defined, so callers never fall back to an inherited
		    // or default vertical alignment; the default enum value counts as a real choice.
		    alignment = this.VerticalTextAlignment;
		    return true;
		}

		public override void Maximize() { 
		    // The base expansion runs first, then the text; the text is skipped when null, so an
		    // error area without text can still be expanded.
		    base.Maximize(); 
		    if (Text != null) Text.Maximize(); 
		}

		/// <summary>
		/// A null or empty filter array is passed through as is; this class never reads it.
		/// </summary>
		[DataMember]
		public ErrorKindFilter[] ErrorKindFilter { get; set; }

		[DataMember]
		public FontInfo Font { get; set; }

		/// <summary>
		/// This is a plain string kept beside the rich Text; Maximize expands only Text, never this
		/// one.
		/// </summary>
		[DataMember]
		public string RouteErrorText { get; set; }

		/// <summary>
		/// This stays false when missing from the payload, because that is the default for the
		/// type.
		/// </summary>
		[DataMember]
		public Boolean IncludeGroupErrors { get; set; }
	}

	/// <summary>
	/// Common implementation for RouteItemsErrorText types.
	/// Not meant for direct use, use subtypes instead.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/06"), 
	KnownType(typeof(PageErrorText8)), 
	KnownType(typeof(GroupErrorText8))]
	public abstract class RouteItemsErrorText8 : BaseControl8, IRouteItemsErrorTextExplicit, IRouteItemsErrorText
	{
		[DataMember]
		public RichText8 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }

		// Partially implements IHasGetHorizontalTextAlignment method
		public HorizontalAlignment? GetHorizontalTextAlignment() { 
		    return this.HorizontalTextAlignment; 
		}

		// Partially implements IHasSetHorizontalTextAlignment method
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
		    this.HorizontalTextAlignment = value;
		}

		[DataMember]
		public VerticalAlignment VerticalTextAlignment { get; set; }

		// Implements IHasVerticalTextAlignmentDefined method
		public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment) {
		    alignment = this.VerticalTextAlignment;
		    return true;
		}

		public override void Maximize() { 
		    // The base part is expanded before the text, and a null text is left alone instead of
		    // failing.
		    base.Maximize(); 
		    if (Text != null) Text.Maximize(); 
		}

		[DataMember]
		public ErrorKindFilter[] ErrorKindFilter { get; set; }

		[DataMember]
		public FontInfo Font { get; set; }

		[DataMember]
		public string RouteErrorText { get; set; }

		[DataMember]
		public Boolean IncludeGroupErrors { get; set; }
	}

	/// <summary>
	/// Common implementation for RouteItemsErrorText types.
	/// Not meant for direct use, use subtypes instead.
	/// </summary>
	[DataContract(Namespace = "http://contracts.survey.example/dataentry/2015/11"), 
	KnownType(typeof(GroupErrorText201511)), 
	KnownType(typeof(PageErrorText201511))]
	public abstract class RouteItemsErrorText201511 : BaseControl201511, IRouteItemsErrorTextExplicit, IRouteItemsErrorText
	{
		[DataMember]
		public RichText201511 Text { get; set; }

		// GetText method from IHasGetText interface
		public IRichText GetText() { return this.Text; }

		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }

		// Partially implements IHasGetHorizontalTextAlignment method
		public HorizontalAlignment? GetHorizontalTextAlignment() { 
		    return this.HorizontalTextAlignment; 
		}

		// Partially implements IHasSetHorizontalTextAlignment method
		public void SetHorizontalTextAlignment(HorizontalAlignment value)
		{
		    this.HorizontalTextAlignment = value;
		}

		[DataMember]
		public VerticalAlignment VerticalTextAlignment { get; set; }

		// Implements IHasVerticalTextAlignmentDefined method
		public bool VerticalTextAlignmentDefined(out VerticalAlignment alignment) {
		    alignment = this.VerticalTextAlignment;
		    return true;
		}

		public override void Maximize() { 
		    // The base part is expanded before the text, and a null text is left alone instead of
		    // failing.
		    base.Maximize(); 
		    if (Text != null) Text.Maximize(); 
		}

		[DataMember]
		public ErrorKindFilter[] ErrorKindFilter { get; set; }

		[DataMember]
		public FontInfo Font { get; set; }

		[DataMember]
		public string RouteErrorText { get; set; }

		[DataMember]
		public Boolean IncludeGroupErrors { get; set; }
	}
}

#pragma warning restore 1591
