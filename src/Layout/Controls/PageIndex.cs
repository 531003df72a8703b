/*
 * Shows the number of the current page as text. Assigning a PageObjects definition writes that
 * definition's PageIndex into the text and prepares screen reader and tooltip settings according
 * to their GeneralTextSource properties. Assigning a data object afterwards fills in whichever of
 * those texts is still missing, from a system text or from the literal text. The two source
 * properties are non-styleable, non-conditional Property entries registered by name in
 * InitProperties. Each has an XML attribute wrapper that is written only when it differs from
 * NoText. Alignment defaults are Left and Top, and they are serialized only when changed.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Displays the current page index.
  /// </summary>
	public class PageIndex : BindableTextControl
	{
    /// <summary>
    /// Names under which the two source properties are registered in InitProperties and looked up
    /// by the ScreenReaderTextSource and ToolTipTextSource getters.
    /// </summary>
    internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
    internal const string ToolTipTextSourceName = "ToolTipTextSource";

		// ----------------
		// Public methods
		// ----------------
		
		public PageIndex()
		{
		}
    #region Properties, Behaviors

    protected override void InitProperties()
    {
      base.InitProperties();
      // Both sources start as NoText, so a new control has neither a screen reader text nor a
      // tooltip until a source is chosen.
      this.AddProperty( ScreenReaderTextSourceName, new Property<GeneralTextSource>( GeneralTextSource.NoText ) { IsStyleable = false, IsConditionalValueAllowed = false } );
      this.AddProperty( ToolTipTextSourceName, new Property<GeneralTextSource>( GeneralTextSource.NoText ) { IsStyleable = false, IsConditionalValueAllowed = false } );
      this.HorizontalTextAlignment.SetTypedExplicit(PritaNor.Blaise.Layout.Types.HorizontalAlignment.Left);
      this.VerticalTextAlignment.SetTypedExplicit(PritaNor.Blaise.Layout.Types.VerticalAlignment.Top);
      // Placeholder text "1". The Definition setter replaces it with the actual page index, and
      // the property is hidden from the property grid.
      this.Text.SetTypedExplicit(new RichText("1"));
      this.Text.ShowInPropertyGrid = false;
    }

    //----------------------------
    // Serialization overrides
    //----------------------------

    public override bool ShouldSerializeHorizontalTextAlignmentProperty()
    {
      PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.HorizontalAlignment> property = this.HorizontalTextAlignment;
      // Written when a conditional value is used, or when a style with a non-empty key is used.
      // Otherwise it is written only when the plain value differs from the Left default set in
      // InitProperties; for example, Right gives true and Left gives false.
      if (property.UseConditionalValue)
      {
        return true;
      }
      else if (property.UseStyle)
      {
        return !string.IsNullOrEmpty(property.StyleKey);

      }
      else
      {
        return property.TypedValue != PritaNor.Blaise.Layout.Types.HorizontalAlignment.Left;
      }
    }

    public override bool ShouldSerializeVerticalTextAlignmentProperty()
    {
      // Same rule as the horizontal alignment, with Top as the default that is not written.
      PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.VerticalAlignment> property = this.VerticalTextAlignment;
      if (property.UseConditionalValue)
      {
        return true;
      }
      else if (property.UseStyle)
      {
        return !string.IsNullOrEmpty(property.StyleKey);

      }
      else
      {
        return property.TypedValue != PritaNor.Blaise.Layout.Types.VerticalAlignment.Top;
      }
    }

    #endregion

    #region ScreenReaderText
    /// <summary>
    /// Gets or sets the source of this page index's screeen reader text.
    /// </summary>
    /// <value>The screen reader text source.</value>
    [Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
    [SizePropertyAttribute]
    public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.GeneralTextSource> ScreenReaderTextSource
    {
      get { return this.GetProperty( ScreenReaderTextSourceName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.GeneralTextSource>; }
    }

    [XmlAttribute("ScreenReaderTextSource")]
    public PritaNor.Blaise.Layout.Types.GeneralTextSource ScreenReaderTextSourceProperty
    {
      get { return this.ScreenReaderTextSource.TypedValue; }
      set { this.ScreenReaderTextSource.SetTypedExplicit( value ); }
    }

    public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
    {
      return this.ScreenReaderTextSource.TypedValue != PritaNor.Blaise.Layout.Types.GeneralTextSource.NoText;
    }

    /// <summary>
    /// The literal text can be edited only when the source is Literal, and the key only when it is
    /// SystemText; for NoText both are read-only.
    /// </summary>
    public override bool IsScreenReaderTextReadOnly()
    {
      return this.ScreenReaderTextSource.TypedValue != PritaNor.Blaise.Layout.Types.GeneralTextSource.Literal;
    }

    public override bool IsScreenReaderTextKeyReadOnly()
    {
      return this.ScreenReaderTextSource.TypedValue != PritaNor.Blaise.Layout.Types.GeneralTextSource.SystemText;
    }
    #endregion

    #region ToolTip

    /// <summary>
    /// Gets or sets the source of this page index's tooltip text.
    /// </summary>
    /// <value>The tooltip text source.</value>
    [Description("With the ToolTip text source property you can set whether there should be a tooltip and if so which bound element should be its source")]
    [SizePropertyAttribute]
    public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.GeneralTextSource> ToolTipTextSource
    {
      get { return this.GetProperty(ToolTipTextSourceName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.GeneralTextSource>; }
    }

    [XmlAttribute("ToolTipTextSource")]
    public PritaNor.Blaise.Layout.Types.GeneralTextSource ToolTipTextSourceProperty
    {
      get { return this.ToolTipTextSource.TypedValue; }
      set { this.ToolTipTextSource.SetTypedExplicit( value ); }
    }

    public virtual bool ShouldSerializeToolTipTextSourceProperty()
    {
      return this.ToolTipTextSource.TypedValue != PritaNor.Blaise.Layout.Types.GeneralTextSource.NoText;
    }

    /// <summary>
    /// Tooltip text and key follow the same read-only rule as the screen reader text.
    /// </summary>
    public override bool IsToolTipTextReadOnly()
    {
      return this.ToolTipTextSource.TypedValue != PritaNor.Blaise.Layout.Types.GeneralTextSource.Literal;
    }

    public override bool IsToolTipKeyReadOnly()
    {
      return this.ToolTipTextSource.TypedValue != PritaNor.Blaise.Layout.Types.GeneralTextSource.SystemText;
    }
    #endregion

    //----------------------------
    // Public properties
    //----------------------------

    public override ControlKind Kind
    {
      get { return ControlKind.PageIndex; }
    }

    /// <summary>
    /// Gets the kind of the data object this control contains.
    /// </summary>
    /// <value>The kind of the data object.</value>
    public override DataKind DataKind
    {
      get { return DataKind.Page; }
    }

    public override bool ShouldSerializeDataKind()
    {
      return false;
    }

    public override bool Supports(ObjectDefinitionKind kind)
    {
      return kind == ObjectDefinitionKind.PageObjects;
    }

    /// <summary>
    /// Sets the definition.
    /// </summary>
    /// <value>The definition.</value>
    public override ObjectDefinition Definition
    {
      set
      {
        if (value != null)
        {
          if (this.Supports(value.Kind))
          {
            // Supports has already ensured a PageObjects kind. The value is treated as a
            // PageObjectsDefinition and its PageIndex becomes the text; for example, an index of 3
            // shows "3".
            this.Text.TypedValue.Text = (value as PageObjectsDefinition).PageIndex.ToString();

            // Cleared here so that the DataObject setter, which fills only definitions that are
            // still null, resolves them again for the current source.
            this.ScreenReaderTextDefinition = null;
            switch (this.ScreenReaderTextSource.TypedValue)
            {
              case GeneralTextSource.Literal:
                SetLiteralScreenReaderTextDefinition();
                break;
              case GeneralTextSource.SystemText:
                // Only the key is stored now; the SystemText's Text is read later, in the
                // DataObject setter.
                this.ScreenReaderSystemText = new SystemText()
                    {
                      Key = this.ScreenReaderTextKey.TypedValue
                    };
                break;
              case GeneralTextSource.NoText:
                break;
            }

            this.ToolTipDefinition = null;
            // The tooltip switch has no NoText case, so for that source nothing is created and the
            // definition stays null.
            switch (this.ToolTipTextSource.TypedValue)
            {
              case GeneralTextSource.SystemText:
                this.ToolTipSystemText = new SystemText() { Key = this.ToolTipKey.TypedValue };
                break;
              case GeneralTextSource.Literal:
                SetLiteralToolTipDefinition();
                break;
            }
          }
        }
      }
    }

    public override IDataObject DataObject
    {
      set
      {
        // The base receives the data object first. The texts below are then filled only where the
        // Definition setter left them null.
        base.DataObject = value;
        if (this.ScreenReaderTextDefinition == null)
        {
          // An existing ScreenReaderSystemText takes precedence over a Literal source; otherwise a
          // Literal source takes its text from GetScreenReaderText.
          if (this.ScreenReaderSystemText != null)
          {
            this.ScreenReaderTextDefinition = this.ScreenReaderSystemText.Text;
          }
          else if (this.ScreenReaderTextSource.TypedValue == GeneralTextSource.Literal)
          {
            ScreenReaderTextDefinition = GetScreenReaderText();
          }
        }

        if (this.ToolTipDefinition == null)
        {
          if (this.ToolTipSystemText != null)
          {
            // The system text's current Text seeds the RichText, and then a paragraph holding the
            // SystemText element itself is appended.
            this.ToolTipDefinition = new RichText(this.ToolTipSystemText.Text);

            // If the toolTip is a system text render the text like a placeholder, with the special styling 
            // that comes with the ToolTipSystemText style.
            TextMarkup.Run run = new TextMarkup.Run();
            run.Elements.Add(this.ToolTipSystemText);
            TextMarkup.Paragraph paragraph = new TextMarkup.Paragraph();
            paragraph.Runs.Add(run);
            this.ToolTipDefinition.ParagraphsProperty.Add(paragraph);
          }
          else if (this.ToolTipTextSource.TypedValue == GeneralTextSource.Literal)
          {
            // A Literal tooltip uses the ToolTipText property value directly.
            ToolTipDefinition = ToolTipText.TypedValue;
          }
        }
      }
    }

    #region DefaultValues

    /// <summary>
    /// Default font for this control, with no colour set here, unlike the red default of the page
    /// error text.
    /// </summary>
    public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
    {
      return new StyleableFontDefinition( false );
    }
    #endregion

  }
}
