using System.Collections.Generic;
using System.Runtime.Serialization;
using ns_contract = PritaNor.Blaise.Runtime.DataContract.Common;
using ns_datacontract = PritaNor.Blaise.Runtime.DataContract;
using ns_layout = PritaNor.Blaise.Runtime.DataContract.Layout;
using ns_common = PritaNor.Blaise.Runtime.DataContract.Common;
using ns_resource = PritaNor.Blaise.Runtime.DataContract.Resource;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Namespace version 2015-11

    /// <summary>
    /// Base Control.
    /// </summary>
    /// <pre-generated>True</pre-generated>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Button201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.BindableButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ControlContainer201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryCheckBox201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryRadioButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ActionsControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.AudioControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ClassificationControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.DateControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.DropDownList201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.EnumerationTextBox201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ErrorTextControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.GroupErrorText201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.PageErrorText201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.RouteItemsErrorText201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Grid201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.GroupSuppressButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.HyperLink201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ImageControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.IndexControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.IndexItemButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.InputControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LanguageButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LanguageSelector201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LookupControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LookupTextBox201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.NumberSlider201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.NumberTextBox201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.PageSuppressButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ParallelButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ParallelTabs201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ResponseControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.RouteItemsSuppressButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Shape201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Ellipse201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Line201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Rectangle201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Panel201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SetTextBox201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerCheckBox201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerRadioButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.StringTextBox201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SuppressButton201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.TextControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.TimeControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.UriControl201511))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.VideoControl201511))]
    public abstract class BaseControl201511 : IBaseControlExplicit, IBaseControl, IHasBackgroundDefined, IHasGetBackground, IHasEnabled, IHasScreenReaderText, IHasGetToolTip, IHasCustomProperties, IHasGetCustomProperties, IHasBackground2, IHasToolTipFont, ns_common.TextMarkup.IHasMaximize, IHasAppliedTemplateInfo
    {
        #region Abstract Properties
        
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public abstract ControlKind201511 Kind { get; }
        
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the zero-based RowIndex of the cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The row index.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int RowIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the zero-based ColumnIndex of the cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The column index.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int ColumnIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the RowSpan of the Cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The row span.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int RowSpan { get; set; }
        
        /// <summary>
        /// Gets or sets the ColSpan of the Cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The col span.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int ColSpan { get; set; }
        
        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>
        /// The horizontal alignment.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.HorizontalAlignment HorizontalAlignment { get; set; }
        
        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        /// <value>
        /// The vertical alignment.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.VerticalAlignment VerticalAlignment { get; set; }
        
        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>
        /// The background.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Brush2 Background { get; set; }
        
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Unit Height { get; set; }
        
        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        /// <value>
        /// The margin.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Thickness Margin { get; set; }
        
        /// <summary>
        /// Gets or sets the visibility.
        /// </summary>
        /// <value>
        /// The visibility.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Visibility Visibility { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Unit Width { get; set; }
        
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string ID { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BaseControl201511"/> is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the ScreenReaderText, shown upon accessing the item with a screen reader.
        /// </summary>
        /// <value>
        /// The screen reader text.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string ScreenReaderText { get; set; }
        
        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_common.TextMarkup.RichText201511 ToolTip { get; set; }
        
        /// <summary>
        /// Gets or sets the tool tip font.
        /// </summary>
        /// <value>
        /// The tool tip font.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_common.LayoutFormatInfo.FontInfo ToolTipFont { get; set; }
        
        /// <summary>
        /// Gets or sets the custom properties.
        /// </summary>
        /// <value>
        /// The custom properties.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.CustomProperty2[] CustomProperties { get; set; }

        /// <summary>
        /// Gets or sets the name of the template target.
        /// </summary>
        /// <value>
        /// The name of the template target.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string TemplateTargetName { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the placeholder kind.
        /// </summary>
        /// <value>
        /// The name of the placeholder kind.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string PlaceholderKindName { get; set; }
        
        #endregion
        #region Methods

        /// <summary>
        /// Returns the ToolTip.
        /// </summary>
        /// <value>
        /// This method returns <code>ToolTip</code>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public ns_contract.TextMarkup.IRichText GetToolTip()
        {
            // Hands out the same RichText instance that is stored on the control, typed through
            // the interface. A null ToolTip comes back as null.
            return ToolTip;
        }
        
        /// <summary>
        /// Returns the Background.
        /// </summary>
        /// <value>
        /// This method returns <code>Background</code>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public ns_layout.Types.IBrush GetBackground()
        {
            // Returns the stored Brush2 through the IBrush interface, or null when no background
            // was set. BackgroundDefined relies on this null to report absence.
            return Background;
        }

        /// <summary>
        /// Causes the values in all Markup Language fields (such as ToolTip) of the object to be partly or completely initialized and expanded.
        /// </summary>
        /// <pre-generated>True</pre-generated>
        public virtual void Maximize()
        {
            // ToolTip is optional in the contract, so a control without one skips expansion
            // instead of throwing. Overrides that add further markup fields should still call this
            // base method so that ToolTip is expanded.
            if (this.ToolTip != null)
            {
                // Expands the rich text in place on the same instance that GetToolTip hands out.
                // Anything that already holds that reference sees the expanded content afterwards.
                this.ToolTip.Maximize();
            }
        }

        /// <summary>
        /// Returns whether the background is defined.
        /// </summary>
        /// <value>
        /// <c>true</c>, when the background is defined; otherwise <c>false</c>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public bool BackgroundDefined(out ns_layout.Types.IBrush brush)
        {
            // Goes through GetBackground rather than reading the field, so an override of what
            // GetBackground exposes is honoured here too. The out value is the same reference that
            // the return value tests against null.
            brush = GetBackground();
            return (brush != null);
        }

        /// <summary>
        /// Returns whether the HorizontalAlignment is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the HorizontalAlignment is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool HorizontalAlignmentDefined(out ns_layout.Types.HorizontalAlignment aligment)
        {
            // Always reports true because an enum field cannot be null. A control that never set
            // HorizontalAlignment still reports the enum's default (zero) member as defined, so
            // callers cannot tell "unset" apart from an explicit choice of that member.
            aligment = this.HorizontalAlignment;
            return true;
        }

        /// <summary>
        /// Returns whether the VerticalAlignment is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the VerticalAlignment is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool VerticalAlignmentDefined(out ns_layout.Types.VerticalAlignment aligment)
        {
            // Always true, for the same reason as HorizontalAlignmentDefined. An unset
            // VerticalAlignment comes back as the enum's default member, not as "undefined".
            aligment = this.VerticalAlignment;
            return true;
        }

        /// <summary>
        /// Returns whether the height is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the height is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool HeightDefined(out ns_layout.Types.Unit height)
        {
            // Null is the only "not defined" signal for Height. Any non-null Unit counts as
            // defined, whatever value it holds.
            height = this.Height;
            return (height != null);
        }

        /// <summary>
        /// Returns whether the width is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the width is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool WidthDefined(out ns_layout.Types.Unit width)
        {
            // Null means Width is absent. Any non-null Unit is reported as defined.
            width = this.Width;
            return (width != null);
        }

        /// <summary>
        /// Returns whether the margin is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the margin is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool MarginDefined(out ns_layout.Types.Thickness margin)
        {
            // Null means Margin is absent. A non-null Thickness is reported as defined even if it
            // describes zero on every side.
            margin = this.Margin;
            return (margin != null);
        }

        /// <summary>
        /// gets custom properties (as an enumeration)
        /// </summary>
        /// <returns>
        /// returns an IEnumerable of CustomProperties (ICustomProperty)
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public System.Collections.Generic.IEnumerable<ns_layout.Types.ICustomProperty> GetCustomProperties()
        {
            // Returns the stored array itself, not a copy and not an empty sequence. When no
            // custom properties were deserialized this is null, so callers must check before
            // enumerating. A caller that casts the result back to an array can change this
            // control's entries in place.
            return this.CustomProperties;
        }
        #endregion
    }

    #endregion
    #region Namespace version 2016-03

    /// <summary>
    /// Base Control.
    /// </summary>
    /// <pre-generated>True</pre-generated>
    [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ActionsControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Button201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.BindableButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryCheckBox201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.CategoryRadioButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.AudioControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ClassificationControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ControlContainer201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.DateControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.DropDownList201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.EnumerationTextBox201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ErrorTextControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.GroupErrorText201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.PageErrorText201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.RouteItemsErrorText201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Grid201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.GroupSuppressButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.HyperLink201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ImageControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.IndexControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.IndexItemButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.InputControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LanguageButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LanguageSelector201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LookupControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.LookupTextBox201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.NumberSlider201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.NumberTextBox201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.PageSuppressButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ParallelButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ParallelTabs201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.ResponseControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.RouteItemsSuppressButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Shape201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Ellipse201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Line201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Rectangle201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.Panel201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SetTextBox201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerCheckBox201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SpecialAnswerRadioButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.SuppressButton201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.StringTextBox201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.TableControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.TableRowControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.TextControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.TimeControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.UriControl201603))]
    [KnownType(typeof(ns_datacontract.DataEntry2.Controls.VideoControl201603))]
    public abstract class BaseControl201603 : IBaseControlExplicit, IBaseControl, IHasBackgroundDefined, IHasGetBackground, IHasEnabled, IHasScreenReaderText, IHasGetToolTip, IHasCustomProperties, IHasGetCustomProperties, IHasBackground2, IHasToolTipFont, ns_common.TextMarkup.IHasMaximize, IHasAppliedTemplateInfo
    {
        #region Abstract Properties
        
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public abstract ControlKind201603 Kind { get; }
        
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the zero-based RowIndex of the cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The row index.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int RowIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the zero-based ColumnIndex of the cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The column index.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int ColumnIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the RowSpan of the Cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The row span.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int RowSpan { get; set; }
        
        /// <summary>
        /// Gets or sets the ColSpan of the Cell that the Control is located in (within a Grid).
        /// </summary>
        /// <value>
        /// The col span.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public int ColSpan { get; set; }
        
        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>
        /// The horizontal alignment.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.HorizontalAlignment HorizontalAlignment { get; set; }
        
        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        /// <value>
        /// The vertical alignment.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.VerticalAlignment VerticalAlignment { get; set; }
        
        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>
        /// The background.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Brush2 Background { get; set; }
        
        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Unit Height { get; set; }
        
        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        /// <value>
        /// The margin.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Thickness Margin { get; set; }
        
        /// <summary>
        /// Gets or sets the visibility.
        /// </summary>
        /// <value>
        /// The visibility.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Visibility Visibility { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.Unit Width { get; set; }
        
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string ID { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BaseControl201603"/> is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the ScreenReaderText, shown upon accessing the item with a screen reader.
        /// </summary>
        /// <value>
        /// The screen reader text.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string ScreenReaderText { get; set; }
        
        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_common.TextMarkup.RichText201603 ToolTip { get; set; }
        
        /// <summary>
        /// Gets or sets the tool tip font.
        /// </summary>
        /// <value>
        /// The tool tip font.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_common.LayoutFormatInfo.FontInfo ToolTipFont { get; set; }
        
        /// <summary>
        /// Gets or sets the custom properties.
        /// </summary>
        /// <value>
        /// The custom properties.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public ns_layout.Types.CustomProperty2[] CustomProperties { get; set; }

        /// <summary>
        /// Gets or sets the name of the template target.
        /// </summary>
        /// <value>
        /// The name of the template target.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string TemplateTargetName { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the placeholder kind.
        /// </summary>
        /// <value>
        /// The name of the placeholder kind.
        /// </value>
        /// <pre-generated>True</pre-generated>
        [DataMember]
        public string PlaceholderKindName { get; set; }
        
        #endregion
        #region Methods

        /// <summary>
        /// Returns the ToolTip.
        /// </summary>
        /// <value>
        /// This method returns <code>ToolTip</code>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public ns_contract.TextMarkup.IRichText GetToolTip()
        {
            // Returns the stored RichText201603 instance itself, or null when the control has no
            // tooltip.
            return ToolTip;
        }
        
        /// <summary>
        /// Returns the Background.
        /// </summary>
        /// <value>
        /// This method returns <code>Background</code>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public ns_layout.Types.IBrush GetBackground()
        {
            // Returns the stored Brush2, or null when no background was set. That null is what
            // makes BackgroundDefined report false.
            return Background;
        }

        /// <summary>
        /// Causes the values in all Markup Language fields (such as ToolTip) of the object to be partly or completely initialized and expanded.
        /// </summary>
        /// <pre-generated>True</pre-generated>
        public virtual void Maximize()
        {
            // ToolTip may be null in this contract too. Overrides that expand more markup fields
            // should call this base method so that ToolTip is still expanded.
            if (this.ToolTip != null)
            {
                // Expands in place, so every holder of the reference returned by GetToolTip
                // observes the expanded text.
                this.ToolTip.Maximize();
            }
        }

        /// <summary>
        /// Returns whether the background is defined.
        /// </summary>
        /// <value>
        /// <c>true</c>, when the background is defined; otherwise <c>false</c>.
        /// </value>
        /// <pre-generated>True</pre-generated>
        public bool BackgroundDefined(out ns_layout.Types.IBrush brush)
        {
            // Uses GetBackground so that the out value and the null test agree with what other
            // callers of GetBackground receive.
            brush = GetBackground();
            return (brush != null);
        }

        /// <summary>
        /// Returns whether the HorizontalAlignment is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the HorizontalAlignment is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool HorizontalAlignmentDefined(out ns_layout.Types.HorizontalAlignment aligment)
        {
            // Always true, as in the 2015-11 contract. An unset HorizontalAlignment yields the
            // enum's default member and is still reported as defined.
            aligment = this.HorizontalAlignment;
            return true;
        }

        /// <summary>
        /// Returns whether the VerticalAlignment is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the VerticalAlignment is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool VerticalAlignmentDefined(out ns_layout.Types.VerticalAlignment aligment)
        {
            // Always true. An unset VerticalAlignment yields the enum's default member rather than
            // an "undefined" result.
            aligment = this.VerticalAlignment;
            return true;
        }

        /// <summary>
        /// Returns whether the height is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the height is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool HeightDefined(out ns_layout.Types.Unit height)
        {
            // Null is the only "not defined" signal for Height in this contract version as well.
            height = this.Height;
            return (height != null);
        }

        /// <summary>
        /// Returns whether the width is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the width is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool WidthDefined(out ns_layout.Types.Unit width)
        {
            // Null Width means absent. Any non-null Unit is reported as defined.
            width = this.Width;
            return (width != null);
        }

        /// <summary>
        /// Returns whether the margin is defined.
        /// </summary>
        /// <returns>
        /// <c>true</c>, when the margin is defined; otherwise <c>false</c>.
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public bool MarginDefined(out ns_layout.Types.Thickness margin)
        {
            // Null Margin means absent. An all-zero Thickness still counts as defined.
            margin = this.Margin;
            return (margin != null);
        }

        /// <summary>
        /// gets custom properties (as an enumeration)
        /// </summary>
        /// <returns>
        /// returns an IEnumerable of CustomProperties (ICustomProperty)
        /// </returns>
        /// <pre-generated>True</pre-generated>
        public System.Collections.Generic.IEnumerable<ns_layout.Types.ICustomProperty> GetCustomProperties()
        {
            // Returns the stored array, or null when none was deserialized. Callers must not
            // assume an empty sequence, and changes made through an array cast affect this
            // control.
            return this.CustomProperties;
        }
        #endregion
    }

    #endregion
}
