/*
 * Shows the error texts of a single page by feeding the page's route items to the
 * RouteItemsErrorText base. A Page data object is stored and its route items are handed on through
 * SetRouteItems. Any other data object clears the page, which also sets the control's visibility
 * to Remove. Assigning a PageObjects definition clears the text and prepares the screen reader and
 * tooltip texts according to each text source property, either as system texts looked up by key or
 * as template texts.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls.Functions;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Displays the errors of a page.
	/// </summary>
	public class PageErrorText : RouteItemsErrorText
	{
		// ----------------
		// Public methods
		// ----------------
		
		public PageErrorText()
		{
		}


		//----------------------------
		// Public properties
		//----------------------------

		public override ControlKind Kind
		{
		  get { return ControlKind.PageErrorText; }
		}
		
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

		public override ObjectDefinition Definition
		{
		  set
		  {
		    // Null definitions and definitions of any kind other than PageObjects are ignored, so
		    // the previous texts stay in place.
		    if (value != null)
		    {
		      if (this.Supports(value.Kind))
		      {
            Text.TypedValue.Text = string.Empty;

		        this.CreateSystemTexts();
            // Reset first so that only a Template or TemplateRows source produces a screen reader
            // definition. For system text sources it stays null, and the new SystemText carries
            // the key instead.
            this.ScreenReaderTextDefinition = null;
		        switch (this.ScreenReaderTextSourceProperty)
		        {
		          case TextRoleTextSource.SystemText:
		          case TextRoleTextSource.SystemTextWithMarkup:
		            this.ScreenReaderSystemText = new SystemText();
                this.ScreenReaderSystemText.Key = this.ScreenReaderTextKey.TypedValue;
                break;
            case TextRoleTextSource.Template:
            case TextRoleTextSource.TemplateRows:
              this.ScreenReaderTextDefinition =
                this.GetScreenReaderText();
		            break;
		        }

            // Same pattern as the screen reader text. Template sources copy the ToolTipText value,
            // system text sources create a SystemText with the ToolTipKey, and any other source
            // leaves the tooltip definition null.
            this.ToolTipDefinition = null;
            switch (this.ToolTipTextSourceProperty)
            {
              case TextRoleTextSource.SystemText:
              case TextRoleTextSource.SystemTextWithMarkup:
                this.ToolTipSystemText = new SystemText();
                this.ToolTipSystemText.Key = this.ToolTipKey.TypedValue;
                break;
              case TextRoleTextSource.Template:
              case TextRoleTextSource.TemplateRows:
                this.ToolTipDefinition = this.ToolTipText.TypedValue;
                break;
            }

		      }
		    }
		  }
		}

	  /// <summary>
	  /// Gets or sets the data object that is rendered.
	  /// </summary>
	  public override IDataObject DataObject
	  {
	    set
	    {
        // Cleared on every assignment, before the kind is checked, so a rejected data object also
        // leaves the control without text.
        this.Text.TypedValue.Text = string.Empty;
        // Only data objects whose Kind is Page are accepted.
        if (value != null && value.Kind == this.DataKind)
	      {
	        this.Page = value as Page;
	        this.SetRouteItems(this.Page.RouteItems);
	      }
	      else
	      {
          // Any value that is not a page clears the page and the base data object.
          this.Page = null;
          base.DataObject = null;
	      }
	    }
    }

    /// <summary>
    /// Gets the page that is rendered by this control.
    /// </summary>
    /// <value>The page.</value>
    [XmlIgnore]
    public virtual Page Page
    {
      get
      {
        return _page;
      }
      internal set
      {
        _page = value;
        // Only a null page touches visibility; assigning a page does not set it back.
        if (value == null)
        {
          this.Visibility.SetTypedExplicit(PritaNor.Blaise.Layout.Types.Visibility.Remove);
        }
      }
    }

    #region DefaultValues

    public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
    {
      StyleableFontDefinition definition = new StyleableFontDefinition( false );
      // Error texts default to red.
      definition.Color.SetTypedExplicit( PritaNor.Blaise.Layout.Types.Colors.Red );
      return definition;
    }
    #endregion

    //----------------------------
    // Protected methods
    //----------------------------

    protected override IDataObject GetContextVariable()
    {
      // Exposes the stored page as the context variable, or null when no page is set.
      return this._page;
    }

		//----------------
	  // Private fields
		//----------------

    private Page _page;

	}
}
