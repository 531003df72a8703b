/*
 * Panel is a layout container that holds at most one nested control and keeps its visual settings
 * (border color, border width, corner radius, scroll bars, update-panel flag) as named properties
 * registered in InitProperties. Each setting appears twice: as a typed Property object fetched by
 * name, and as a string wrapper that XmlSerializer reads and writes as an attribute, with a
 * matching ShouldSerialize method deciding whether the attribute is written. The combined
 * ScrollBars attribute is accepted on input but never written. Setting it explicitly spreads its
 * value over the horizontal and vertical visibility properties, and GetScrollBars rebuilds a
 * combined value from those two.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Controls
{
	public class Panel : ControlContainer
	{
    #region Internal constant properties

		/// <summary>
		/// Each name is used three ways: as the key for AddProperty, as the key for GetProperty,
		/// and as the XML attribute name. Renaming one therefore changes the attribute name in
		/// serialized layouts.
		/// </summary>
		internal const string BorderColorName = "BorderColor";
    internal const string BorderWidthName = "BorderWidth";
    internal const string CornerRadiusName = "CornerRadius";

    internal const string ScrollBarsName = "ScrollBars";
    internal const string IsUpdatePanelName = "IsUpdatePanel";

    internal const string HorizontalScrollBarName = "HorizontalScrollBar";
    internal const string VerticalScrollBarName = "VerticalScrollBar";
    #endregion

    /// <summary>
    /// Backing field for Child; null means the panel is empty.
    /// </summary>
    private BaseControl _child;

    #region Constructors

    // Parameterless constructor is required for serialization
    public Panel()
    {
    }

    #endregion

    #region Initialization Methods

    /// <summary>
    /// The base call runs first, so inherited properties are registered before these panel-specific
    /// ones.
    /// </summary>
    protected override void InitProperties()
    {
      base.InitProperties();

      // Black is the default, and ShouldSerializeBorderColorProperty writes the attribute only
      // while HasDefaultValue is false.
      AddProperty(BorderColorName, new Property<Types.Color>(PritaNor.Blaise.Layout.Types.Colors.Black));

      AddProperty(BorderWidthName, new Property<Thickness>());

      AddProperty(CornerRadiusName, new Property<CornerRadius>());

      // Hidden from the property grid and not styleable. It is only a shorthand that its string
      // setter spreads over the two per-axis properties registered below.
      AddProperty(ScrollBarsName, new Property<ScrollBars>()
      {
        IsStyleable = false,
        ShowInPropertyGrid = false
      });

      // Defaults to false, and ShouldSerializeIsUpdatePanelProperty writes it only when the value
      // is true.
      AddProperty(IsUpdatePanelName, new Property<bool>(false)
      {
        IsStyleable = false,
        IsConditionalValueAllowed =  false
      });

      // The two per-axis visibility properties are the state that GetScrollBars reads and that the
      // ScrollBars setter overwrites.
      AddProperty(HorizontalScrollBarName, new Property<ScrollBarVisibility>()
      {
        IsConditionalValueAllowed = false
      });

      AddProperty(VerticalScrollBarName, new Property<ScrollBarVisibility>()
      {
        IsConditionalValueAllowed = false
      });
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The Kind (type) of control.
    /// </summary>
    public override ControlKind Kind
    {
      get { return ControlKind.Panel; }
    }

    /// <summary>
    /// The control inside the panel if specified.
    /// </summary>
    [XmlElement(typeof(EnumerationTextBox))]
    [XmlElement(typeof(SetTextBox))]
    [XmlElement(typeof(LookupTextBox))]
    [XmlElement(typeof(NumberSlider))]
    [XmlElement(typeof(IndexControl))]
    [XmlElement(typeof(LanguageButton))]
    [XmlElement(typeof(LanguagesArea))]
    [XmlElement(typeof(ParallelButton))]
    [XmlElement(typeof(ParallelsArea))]
    [XmlElement(typeof(IndexItemButton))]
    [XmlElement(typeof(IndexArea))]
    [XmlElement(typeof(PageInvolvedFieldsControl))]
    [XmlElement(typeof(GroupErrorText))]
    [XmlElement(typeof(PageErrorText))]
    [XmlElement(typeof(GroupSuppressButton))]
    [XmlElement(typeof(PageSuppressButton))]
    [XmlElement(typeof(FieldPropertiesArea))]
    [XmlElement(typeof(FieldPropertiesAnswerListArea))]
    [XmlElement(typeof(TableControl))]
    [XmlElement(typeof(InvolvedFieldsControl))]
    [XmlElement(typeof(GroupInvolvedFieldsControl))]
    [XmlElement("UnknownControl", typeof(BaseControl))]
    [XmlElement(typeof(RowCellsArea))]
    [XmlElement(typeof(RouteItemsArea))]
    [XmlElement(typeof(TableRowControl))]
    [XmlElement(typeof(SuppressButton))]
    [XmlElement(typeof(Hyperlink))]
    [XmlElement(typeof(GroupText))]
    [XmlElement(typeof(Grid))]
    [XmlElement(typeof(FieldText))]
    [XmlElement(typeof(FieldColumnHeaderArea))]
    [XmlElement(typeof(FieldArea))]
    [XmlElement(typeof(ErrorText))]
    [XmlElement(typeof(Ellipse))]
    [XmlElement(typeof(DropDownList))]
    [XmlElement(typeof(DateControl))]
    [XmlElement(typeof(DataValueArea))]
    [XmlElement(typeof(DatamodelText))]
    [XmlElement(typeof(ContentArea))]
    [XmlElement(typeof(ColumnHeadersArea))]
    [XmlElement(typeof(ClassificationControl))]
    [XmlElement(typeof(CategoryButton))]
    [XmlElement(typeof(CategoryText))]
    [XmlElement(typeof(CategoryRadioButton))]
    [XmlElement(typeof(CategoryColumnHeaderArea))]
    [XmlElement(typeof(CategoryCheckBox))]
    [XmlElement(typeof(CategoryArea))]
    [XmlElement(typeof(Button))]
    [XmlElement(typeof(AnswerListColumnHeaderArea))]
    [XmlElement(typeof(AnswerListArea))]
    [XmlElement(typeof(TimeControl))]
    [XmlElement(typeof(ImageControl))]
    [XmlElement(typeof(AudioControl))]
    [XmlElement(typeof(IndexItemsArea))]
    [XmlElement(typeof(NumberTextBox))]
    [XmlElement(typeof(ResponseRadioButton))]
    [XmlElement(typeof(TableCellsArea))]
    [XmlElement(typeof(RuntimeGrid))]
    [XmlElement(typeof(RuntimeChoice))]
    [XmlElement(typeof(RowHeadersArea))]
    [XmlElement(typeof(ResponseValueArea))]
    [XmlElement(typeof(InputControl))]
    [XmlElement(typeof(PageIndex))]
    [XmlElement(typeof(Label))]
    [XmlElement(typeof(Line))]
    [XmlElement(typeof(LanguageSelector))]
    [XmlElement(typeof(Rectangle))]
    [XmlElement(typeof(TableRowsArea))]
    [XmlElement(typeof(LookupControl))]
    [XmlElement(typeof(SpecialAnswersArea))]
    [XmlElement(typeof(SpecialAnswerCheckBox))]
    [XmlElement(typeof(SpecialAnswerRadioButton))]
    [XmlElement(typeof(SpecialAnswerText))]
    [XmlElement(typeof(SpecialAnswerButton))]
    [XmlElement(typeof(SystemErrorText))]
    [XmlElement(typeof(StringTextBox))]
    [XmlElement(typeof(ParallelTabs))]
    [XmlElement(typeof(Panel))]
    [XmlElement(typeof(VideoControl))]
    public BaseControl Child
    {
      get { return _child; }
      set
      {
        // A null value empties the panel. Parent is assigned only to a non-null value, before it
        // is stored, so the new child can reach this panel.
        if (value != null)
        {
          value.Parent = this;
        }
        _child = value;
      }
    }

    /// <summary>
    /// The brush used to draw the border.
    /// </summary>
    [Description("The border color of the panel")]
    [DisallowInExpression]
    public Property<Types.Color> BorderColor
    {
      // The as cast yields null if the property stored under this name has a different type
      // argument.
      get { return GetProperty(BorderColorName, true) as Property<Types.Color>; }
    }

    [XmlAttribute(AttributeName = BorderColorName)]
    public string BorderColorProperty
    {
      // The string form is what XmlSerializer reads and writes. Parsing and formatting are left to
      // the Property object.
      get
      {
          return BorderColor.ToString();
      }
      set
      {
          BorderColor.SetValue(value);
      }
    }

    public bool ShouldSerializeBorderColorProperty()
    {
      return !BorderColor.HasDefaultValue;
    }

    /// <summary>
    /// The thickness of the border.
    /// </summary>
    [Description("Specifies the thicknesses of the left, top, right, and bottom borders of the panel")]
    public Property<Thickness> BorderWidth
    {
      get { return GetProperty(BorderWidthName, true) as Property<Thickness>; }
    }

    [XmlAttribute(AttributeName = BorderWidthName)]
    public string BorderWidthProperty
    {
      get
      {
          return BorderWidth.ToString();
      }
      set 
      {
          BorderWidth.SetValue(value) ;
      }
    }

    public bool ShouldSerializeBorderWidthProperty()
    {
      return !BorderWidth.HasDefaultValue;
    }

    /// <summary>
    /// Sets all border widths to the same value.
    /// </summary>
    /// <param name="width"></param>
    public void SetBorderWidth(int width)
    {
      // Every side gets the same width, e.g. 2 gives a Thickness built from 2 alone.
      BorderWidth.SetTypedExplicit(new Thickness(width));
    }

    /// <summary>
    /// The corner radius of the panel border.
    /// </summary>
    [Description("The degree to which the corners of the panel are rounded")]
    public Property<CornerRadius> CornerRadius
    {
      get { return GetProperty(CornerRadiusName, true) as Property<CornerRadius>; }
    }

    [XmlAttribute(AttributeName = CornerRadiusName)]
    public string CornerRadiusProperty
    {
      get
      {
        // This looks the property up directly instead of going through CornerRadius. It reaches
        // the same Property object.
        return (GetProperty(CornerRadiusName, true) as Property<CornerRadius>).ToString();
      }
      set
      {
        (GetProperty(CornerRadiusName, true) as Property<CornerRadius>).SetValue(value);
      }
    }

    /// <summary>
    /// This one is virtual, so a derived control can change when the corner radius attribute is
    /// written.
    /// </summary>
    public virtual bool ShouldSerializeCornerRadiusProperty()
    {
      return !CornerRadius.HasDefaultValue;
    }

    public CornerRadius GetCornerRadius()
    {
      return CornerRadius.TypedValue;
    }

    /// <summary>
    /// Represents the scroll bars attribute.
    /// </summary>
    [Description("This value determines whether or not scrollbars should appear on one or two sides of the viewing area")]
    public Property<ScrollBars> ScrollBars
    {
      get { return GetProperty(ScrollBarsName, true) as Property<ScrollBars>; }
    }

    [XmlAttribute(AttributeName = ScrollBarsName)]
    public string ScrollBarsProperty
    {
      get
      {
        return ScrollBars.ToString();
      }
      set
      {
        // The string is parsed first. The axes are updated only when the parsed value is explicit,
        // so a non-explicit ScrollBars value leaves both axes untouched.
        ScrollBars.SetValue(value);

        if(ScrollBars.UseExplicit)
        {
          // Both axes start as Gone, so None, or any value no case matches, hides both scroll
          // bars.
          ScrollBarVisibility horizontal = ScrollBarVisibility.Gone;
          ScrollBarVisibility vertical = ScrollBarVisibility.Gone;

          // Example: "Horizontal" gives horizontal Visible and vertical Gone, and "BothAuto" gives
          // Auto on both axes.
          switch (ScrollBars.TypedValue)
          {
            case Types.ScrollBars.Both:
              horizontal = ScrollBarVisibility.Visible;
              vertical = ScrollBarVisibility.Visible;
              break;
            case Types.ScrollBars.BothAuto:
              horizontal = ScrollBarVisibility.Auto;
              vertical = ScrollBarVisibility.Auto;
              break;
            case Types.ScrollBars.Horizontal:
              horizontal = ScrollBarVisibility.Visible;
              break;
            case Types.ScrollBars.Vertical:
              vertical = ScrollBarVisibility.Visible;
              break;
          }

          // Explicit values are written to both axes, replacing whatever the two axis properties
          // held before this setter ran.
          HorizontalScrollBar.SetTypedExplicit(horizontal);
          VerticalScrollBar.SetTypedExplicit(vertical);
        }
      }
    }

    /// <summary>
    /// This reverses the ScrollBars setter, but the mapping loses detail. Horizontal Auto gives
    /// BothAuto whatever the vertical axis holds. Visible with Auto gives Both. Gone with Auto
    /// gives BothAuto. Gone on both axes stays None.
    /// </summary>
    public ScrollBars GetScrollBars()
    {
      var scrollBars = Types.ScrollBars.None;

      var horizontal = HorizontalScrollBar.TypedValue;
      var vertical = VerticalScrollBar.TypedValue;

      switch (horizontal)
      {
        case ScrollBarVisibility.Auto:
          scrollBars = Types.ScrollBars.BothAuto;
          break;
        case ScrollBarVisibility.Visible:
          // A vertical value matching none of these cases leaves the result as None.
          switch (vertical)
          {
            case ScrollBarVisibility.Visible:
            case ScrollBarVisibility.Auto:
              scrollBars = Types.ScrollBars.Both;
              break;
            case ScrollBarVisibility.Gone:
              scrollBars = Types.ScrollBars.Horizontal;
              break;
          }
          break;
        case ScrollBarVisibility.Gone:
          switch (vertical)
          {
            case ScrollBarVisibility.Visible:
              scrollBars = Types.ScrollBars.Vertical;
              break;
            case ScrollBarVisibility.Auto:
              scrollBars = Types.ScrollBars.BothAuto;
              break;
          }
          break;
      }

      return scrollBars;
    }

    /// <summary>
    /// Determines whether or not this member should be serialized.
    /// </summary>
    /// <returns>true if the member should be serialized; otherwise, false.</returns>
    public bool ShouldSerializeScrollBarsProperty()
    {
      // The combined attribute is never written. The two per-axis attributes carry the state
      // instead, and on reading they are used by GetScrollBars.
      return false;
    }


    /// <summary>
    /// Will this panel be an update panel during rendering?
    /// </summary>
    [Description("Setting this value to true indicates that only this part of a Web page instead of the whole page will be refreshed with a postback")]
    public Property<bool> IsUpdatePanel
    {
      get { return GetProperty(IsUpdatePanelName, true) as Property<bool>; }
    }

    [XmlAttribute(AttributeName = IsUpdatePanelName)]
    public string IsUpdatePanelProperty
    {
      get
      {
        return IsUpdatePanel.ToString();
      }
      set
      {
        IsUpdatePanel.SetValue(value);
      }
    }

    public bool ShouldSerializeIsUpdatePanelProperty()
    {
      // This returns the flag itself, so the attribute is written only when true. The default
      // false is omitted.
      return IsUpdatePanel.TypedValue;
    }


    /// <summary>
    /// Represents the horizontal scroll bar mode.
    /// </summary>
    [Description("This value determines whether or not a scrollbar should appear on the bottom side of the viewing area")]
    public Property<ScrollBarVisibility> HorizontalScrollBar
    {
      get { return GetProperty(HorizontalScrollBarName, true) as Property<ScrollBarVisibility>; }
    }

    /// <summary>
    /// XmlSerializer pairs this property with ShouldSerializeHorizontalScrollBarScrollBarProperty
    /// by name, so renaming one requires renaming the other.
    /// </summary>
    [XmlAttribute(AttributeName = HorizontalScrollBarName)]
    public string HorizontalScrollBarScrollBarProperty
    {
      get
      {
        return HorizontalScrollBar.ToString();
      }
      set
      {
        HorizontalScrollBar.SetValue(value);
      }
    }

    public bool ShouldSerializeHorizontalScrollBarScrollBarProperty()
    {
      return !HorizontalScrollBar.HasDefaultValue;
    }

    /// <summary>
    /// Represents the vertical scroll bar mode.
    /// </summary>
    [Description("This value determines whether or not a scrollbar should appear on the right hand side of the viewing area")]
    public Property<ScrollBarVisibility> VerticalScrollBar
    {
      get { return GetProperty(VerticalScrollBarName, true) as Property<ScrollBarVisibility>; }
    }

    /// <summary>
    /// The same naming rule applies here. The wrapper name and its ShouldSerialize method must stay
    /// in step.
    /// </summary>
    [XmlAttribute(AttributeName = VerticalScrollBarName)]
    public string VerticalScrollBarScrollBarProperty
    {
      get
      {
        return VerticalScrollBar.ToString();
      }
      set
      {
        VerticalScrollBar.SetValue(value);
      }
    }

    public bool ShouldSerializeVerticalScrollBarScrollBarProperty()
    {
      return !VerticalScrollBar.HasDefaultValue;
    }

    #endregion // Public Properties

    #region Public Methods

    /// <summary>
    /// A new list is built on every call, holding either nothing or the single Child. Changing the
    /// returned list does not change the panel.
    /// </summary>
    public override IEnumerable<BaseControl> GetChildren()
    {
      var children = new List<BaseControl>();

      if (Child != null)
      {
        children.Add(Child);
      }

      return children;
    }

    /// <summary>
    /// Returns the number of columns available to this control.
    /// </summary>
    public override int GetColumnCount()
    {
      // The panel acts as a single cell, so both the column count and the row count are 1.
      return 1;
    }

    /// <summary>
    /// Returns the number of rows available to this control.
    /// </summary>
    public override int GetRowCount()
    {
      return 1;
    }

    /// <summary>
    /// The base call copies the shared state first. The target is then treated as a Panel.
    /// </summary>
    public override void CopyTo(BaseControl target, bool insideTemplate = false)
    {
      base.CopyTo(target, insideTemplate);

      // Cast to the common type
      var panel = target as Panel;

      if (Child != null)
      {
        // The child is cloned rather than shared, so the copy owns its own child. Assigning it
        // through the Child setter makes the copy that clone's Parent.
        panel.Child = Child.Clone(insideTemplate);
      }
    }

    /// <summary>
    /// The match is by reference. If placeholder is not the current child, nothing changes. The
    /// setter makes this panel the parent of newChild.
    /// </summary>
    public override void Replace(BaseControl placeholder, BaseControl newChild)
    {
      if (Child == placeholder)
      {
        Child = newChild;
      }
    }

		/// <summary>
		/// Each call returns a new definition constructed with false.
		/// </summary>
		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			return new StyleableFontDefinition(false);
		}
    #endregion // Public Methods

		/// <summary>
		/// Checks wether the control can be added to this control.
		/// If recursively is true, then the method checks if the control can be added to one of the children.
		/// </summary>
		/// <param name="kind">kind of control</param>
		/// <param name="recursively">Boolean indicating whether the control should be check on this control or a child control</param>
		/// <returns></returns>
		public override bool CanAddControl(ControlKind kind, bool recursively = false)
		{
			// An empty panel accepts any kind except TableRowControl. Once it has a child, it
			// accepts nothing directly.
			if (Child == null)
			{
				return kind != ControlKind.TableRowControl;
			}
			else // If a child was available return result check recursively otherwise return false.
			{
				// Example: a panel holding a Grid answers for the Grid when recursively is true. A
				// panel holding a non-container control, such as a Label, returns false.
				if (recursively)
				{
					ControlContainer container = Child as ControlContainer;

					return container != null && container.CanAddControl(kind, recursively);
				}
				else
				{
					return false;
				}
			}
		}
	}
}
