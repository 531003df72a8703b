/*
 * Shows the fields involved in a page's errors, building on RouteItemsInvolvedFieldsControl. It
 * reports support only for PageObjects definitions, but its Definition setter does nothing. The
 * page arrives only through the DataObject setter, which stores a Page data object and otherwise
 * clears the page.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls.Functions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Displays the involved fields of the errors of a page.
	/// </summary>
	public class PageInvolvedFieldsControl : RouteItemsInvolvedFieldsControl
	{
    //----------------------------
    // Public properties
    //----------------------------

    public override DataKind DataKind
    {
      get { return DataKind.Page; }
    }

    public override IDataObject DataObject
    {
      set
      {
        // Any value that is null or not of Page kind clears the page, and the Page setter then
        // sets visibility to Remove.
        if( value != null && value.Kind == this.DataKind )
        {
          this.Page = value as Page;
        }
        else
        {
          this.Page = null;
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
        return this._page;
      }
      internal set
      {
        this._page = value;
        // Only a null page changes visibility; a later page does not restore it.
        if( value == null )
        {
          this.Visibility.SetTypedExplicit( PritaNor.Blaise.Layout.Types.Visibility.Remove );
        }
      }
    }

    public override ObjectDefinition Definition
    {
      // Empty setter: assigning a definition has no effect on this control.
      set
      {
      }
    }

    public override ControlKind Kind
    {
      get
      {
        return ControlKind.PageInvolvedFieldsControl;
      }
    }

    public override bool Supports( ObjectDefinitionKind kind )
    {
      return( kind == ObjectDefinitionKind.PageObjects );
    }

		//----------------
	  // Private fields
		//----------------
    private Page _page;

	}
}
