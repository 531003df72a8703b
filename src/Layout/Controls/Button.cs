namespace PritaNor.Blaise.Layout.Controls
{
	using System.ComponentModel;
	using System.Xml.Serialization;
    using Types;
    using PritaNor.Blaise.Layout.Actions;
    using Expressions;
	using RenderInformation;
    using Shared;

	/// <summary>
	/// Represents a Button control.
	/// </summary>
	[XmlType(TypeName = "Button")]
	public class Button : GeneralTextControl, IHasTabIndex
	{
		#region 'Constants'

		public const string TextMarginName = "TextMargin";
		public const string BorderWidthName = "BorderWidth";
		public const string BorderColorName = "BorderColor";
		public const string CornerRadiusName = "CornerRadius";
        public const string OnClickName = "OnClick";

		#endregion

		#region 'Constructors'

		/// <summary>
		/// Creates a new instance of the button control.
		/// </summary>
		public Button()
			: base()
		{
		}

		#endregion

		#region 'Initializing'

		/// <summary>
		/// Initialize the properties of the control.
		/// </summary>
		protected override void InitProperties()
		{
			// The base properties must exist before the alignment overrides below can be applied
			// to them.
			base.InitProperties();

            // Buttons by default uses center allignment on both h and v
            this.HorizontalTextAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
            // Both alignments are set explicitly to Centered, so the serialization checks further
            // down treat explicit Centered as the button default.
            this.VerticalTextAlignment.SetTypedExplicit(Types.VerticalAlignment.Center);

			this.AddProperty(TextMarginName,
					new Property<Thickness>());

			// The default border is one unit on every side, so a button saved without this
			// attribute still gets a visible border.
			this.AddProperty(BorderWidthName,
					new Property<Thickness>(new Thickness(1)));

			this.AddProperty(BorderColorName,
					new Property<Color>(Colors.Black));

			this.AddProperty(CornerRadiusName,
					new Property<CornerRadius>());

			// TabIndex starts at 0 and cannot come from a style or a conditional value, so a
			// stored number is always used as it stands.
			Property<int> tabIndex = new Property<int>(0);
			tabIndex.IsStyleable = false;
			tabIndex.IsConditionalValueAllowed = false;
			// The name is written as a literal here and in the accessors below; all of them must
			// stay in step.
			this.AddProperty("TabIndex", tabIndex);
		}

		#endregion

		#region 'Public properties'

		/// <summary>
		/// Gets the kind of the control.
		/// </summary>
		public override ControlKind Kind
		{
			get
			{
				return ControlKind.Button;
			}
		}

		/// <summary>
		/// Checks whether the horizontal text alignment should be serialized to a survey file.
		/// </summary>
		/// <returns>
		/// True if the horizontal text alignment should be serialized, otherwise false
		/// </returns>
		public override bool ShouldSerializeHorizontalTextAlignmentProperty()
		{
			// An alignment that is not explicit, or explicit but not Centered, differs from the
			// button default and must be written; explicit Centered is left out.
			bool shouldSerialize = !this.HorizontalTextAlignment.UseExplicit ||
				this.HorizontalTextAlignment.TypedValue != Types.HorizontalAlignment.Center;

			return shouldSerialize;
		}

		/// <summary>
		/// Checks whether the vertical text alignment should be serialized to a survey file.
		/// </summary>
		/// <returns>
		/// True if the vertical text alignment should be serialized, otherwise false
		/// </returns>
		public override bool ShouldSerializeVerticalTextAlignmentProperty()
		{
            // Same rule as the horizontal alignment: only an explicit Centered value is omitted
            // from the survey file.
            bool shouldSerialize = !this.VerticalTextAlignment.UseExplicit ||
				this.VerticalTextAlignment.TypedValue != Types.VerticalAlignment.Center;

			return shouldSerialize;
		}

		#endregion

		#region TextMargin

		/// <summary>
		/// Gets or sets a Thickness value that defines the space around the text of the button
		/// in four directions: Left, Top, Right and Bottom.
		/// </summary>
		[Description("A thickness value that defines the empty space around a text in four directions")]
        [SizeProperty]
        [DisallowInExpression]
		public Property<Thickness> TextMargin
		{
			get
			{
				return this.GetProperty(TextMarginName, true) as Property<Thickness>;
			}
		}

		[XmlAttribute(AttributeName = TextMarginName)]
		public string TextMarginProperty
		{
			get
			{
				// These string accessors exist only for XML attributes; the property must already
				// be registered, so they depend on InitProperties having run first.
				return (this.GetProperty(TextMarginName, true) as Property<Thickness>).ToString();
			}
			set
			{
				(this.GetProperty(TextMarginName, true) as Property<Thickness>).SetValue(value);
			}
		}

		/// <summary>
		/// Checks whether the TextMargin property should be serialized to a survey file.
		/// </summary>
		/// <returns>
		/// True if the TextMargin property should be serialized, otherwise false
        /// </returns>
        virtual public bool ShouldSerializeTextMarginProperty()
		{
			// The attribute is written only when the margin differs from its default, which keeps
			// survey files small.
			return !this.TextMargin.HasDefaultValue;
		}

		/// <summary>
		/// Get the TextMargin property.
		/// </summary>
		/// <returns>
		/// The Thickness value of the TextMargin
		/// </returns>
		public Thickness GetTextMargin()
		{
			return this.TextMargin.TypedValue;
		}
		#endregion

		#region BorderWidth

		/// <summary>
		/// Gets or sets a Thickness value that defines the thicknesses of the left, top, right and
		/// bottom borders of the button, which are rendered when a value other than Color.Transparent
		/// is set for the border color.
		/// </summary>
		[Description("Specifies the thicknesses of the left, top, right, and bottom borders of the button")]
		public Property<Thickness> BorderWidth
		{
			get
			{
				return this.GetProperty(BorderWidthName, true) as Property<Thickness>;
			}
		}

		[XmlAttribute(AttributeName = BorderWidthName)]
		public string BorderWidthProperty
		{
			get
			{
				return (this.GetProperty(BorderWidthName, true) as Property<Thickness>).ToString();
			}
			set
			{
				(this.GetProperty(BorderWidthName, true) as Property<Thickness>).SetValue(value);
			}
		}

		/// <summary>
		/// Checks whether the BorderWidth property should be serialized to a survey file.
		/// </summary>
		/// <returns>
		/// True if the BorderWidth property should be serialized, otherwise false
		/// </returns>
		virtual public bool ShouldSerializeBorderWidthProperty()
		{
			// A border width of 1 on all sides is the default and is never written.
			return !this.BorderWidth.HasDefaultValue;
		}

		/// <summary>
		/// Get the BorderWidth property.
		/// </summary>
		/// <returns>
		/// The Thickness value of the BorderWidth
		/// </returns>
		public Thickness GetBorderWidth()
		{
			return this.BorderWidth.TypedValue;
		}

		#endregion

		#region BorderColor

		/// <summary>
		/// Gets or sets the Color value of the borders of the button.
		/// The default value is Colors.Black.
		/// </summary>
		[Description("The border color of the button")]
        [DisallowInExpression]
		public Property<Color> BorderColor
		{
			get
			{
				return this.GetProperty(BorderColorName, true) as Property<Color>;
			}
		}

		[XmlAttribute(AttributeName = BorderColorName)]
		public string BorderColorProperty
		{
			get
			{
				return (this.GetProperty(BorderColorName, true) as Property<Color>).ToString();
			}
			set
			{
				(this.GetProperty(BorderColorName, true) as Property<Color>).SetValue(value);
			}
		}

		/// <summary>
		/// Checks whether the BorderColor property should be serialized to a survey file.
		/// </summary>
		/// <returns>
		/// True if the BorderColor property should be serialized, otherwise false
		/// </returns>
		virtual public bool ShouldSerializeBorderColorProperty()
		{
			// Black is the default border colour and is never written.
			return !this.BorderColor.HasDefaultValue;
		}

		/// <summary>
		/// Get the BorderColor property.
		/// </summary>
		/// <returns>
		/// The Color value of the BorderColor
		/// </returns>
		public Color GetBorderColor()
		{
			return this.BorderColor.TypedValue;
		}

		#endregion

		#region CornerRadius

		/// <summary>
		/// Gets or sets a CornerRadius value that specifies how heavily the corners
		/// of the button are rounded.
		/// </summary>
		[Description("The degree to which the corners of the button are rounded")]
		public Property<CornerRadius> CornerRadius
		{
			get
			{
				return this.GetProperty(CornerRadiusName, true) as Property<CornerRadius>;
			}
		}

		[XmlAttribute(AttributeName = CornerRadiusName)]
		public string CornerRadiusProperty
		{
			get
			{
				return (this.GetProperty(CornerRadiusName, true) as Property<CornerRadius>).ToString();
			}
			set
			{
				(this.GetProperty(CornerRadiusName, true) as Property<CornerRadius>).SetValue(value);
			}
		}

		/// <summary>
		/// Checks whether the CornerRadius property should be serialized to a survey file.
		/// </summary>
		/// <returns>
		/// True if the CornerRadius property should be serialized, otherwise false
		/// </returns>
		virtual public bool ShouldSerializeCornerRadiusProperty()
		{
			return !this.CornerRadius.HasDefaultValue;
		}

		/// <summary>
		/// Get the CornerRadius property.
		/// </summary>
		/// <returns>
		/// The CornerRadius value of the CornerRadius
		/// </returns>
		public CornerRadius GetCornerRadius()
		{
			return this.CornerRadius.TypedValue;
		}

		#endregion

		#region TabIndex

		/// <summary>
		/// Gets or sets the TabIndex value of the tab order of focusable elements.
		/// The tab order is the order in which a user moves focus from one control
		/// to another control by pressing the TAB key.
		/// </summary>
		[Description("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key")]
		public Property<int> TabIndex
		{
			get
			{
				return this.GetProperty("TabIndex", true) as Property<int>;
			}
		}

		[XmlAttribute(AttributeName = "TabIndex")]
		public string TabIndexProperty
		{
			get
			{
				return this.TabIndex.ToString();
			}
			set
			{
				this.TabIndex.SetValue(value);
			}
		}

		/// <summary>
		/// Checks whether the TabIndex property should be serialized to a survey file.
		/// </summary>
		/// <returns>
		/// True if the TabIndex property should be serialized, otherwise false
		/// </returns>
		virtual public bool ShouldSerializeTabIndexProperty()
		{
			// A TabIndex of 0 is the default and is not written.
			return !this.TabIndex.HasDefaultValue;
		}

		/// <summary>
		/// Sets the TabIndex value of the control.
		/// </summary>
		/// <param name="tabIndex">The TabIndex value to set</param>
		internal override void SetTabIndex(ref int tabIndex)
		{
			// Only when the TabIndex is not negative, it is set to the next tab index.
			if (this.TabIndex.TypedValue >= 0)
			{
				this.TabIndex.SetTypedExplicit(tabIndex);
				tabIndex++;
			}
		}

		/// <summary>
		/// Get the TabIndex value of the control.
		/// If the TabOrderManager value is positive it is returned, otherwise the TabIndex value.
		/// </summary>
		/// <returns>The TabIndex value of the control</returns>
		internal override int GetTabIndex()
		{
			int tabIndex = base.GetTabIndex();

			// Zero or below from the base counts as "not set", so the button's own TabIndex is
			// used instead.
			if (tabIndex > 0)
			{
				// The TabOrderManager takes precendence
				return tabIndex;
			}
			else
			{
				// Otherwise return the TabIndex value
				return this.TabIndex.TypedValue;
			}
		}

		#endregion

        #region 'Events'

		protected override void InitEvents()
		{
			base.InitEvents();

            // OnClick starts with an empty action handler, so the OnClick accessor below never
            // needs a null check once InitEvents has run.
            this.AddEvent(OnClickName, new ActionsEventHandler());
        }

        /// <summary>
		/// Gets the event handler of the Click event of the Button control.
        /// </summary>
		[XmlIgnore]
        [Description("The OnClick event is raised when the button control is clicked")]
		public ActionsEventHandler OnClick
        {
            get
            {
                return this.GetEvent(OnClickName) as ActionsEventHandler;
            }
        }

		/// <summary>
		/// OnClick itself is excluded from XML; this string form is what gets stored in the survey
		/// file.
		/// </summary>
		[XmlAttribute(AttributeName = "OnClick")]
		public string OnClickEvent
        {
            get
            {
                return this.OnClick.ToString();
            }
            set
            {
				this.OnClick.SetValue(value);
            }
        }

		/// <summary>
		/// Gets a value indicating whether to serialize the event value.
		/// This is when the actions event handler contains actions.
		/// </summary>
		/// <returns>
		/// True if the Actions event handler is not empty.
		/// </returns>
		public bool ShouldSerializeOnClickEvent()
		{
			// A button with no click actions leaves out the OnClick attribute entirely.
			return this.OnClick.HasActions;
		}

		#endregion

		/// <summary>
		/// Gets the default font definition of this control.
		/// </summary>
		/// <returns>
		/// The font definition type of the Button.
		/// </returns>
		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			// Each call returns a new definition, so callers can change it without affecting other
			// buttons.
			return new StyleableFontDefinition(false);
		}
	}
}
