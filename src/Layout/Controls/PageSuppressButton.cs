/*
 * Suppress button bound to a page, which hands the page's route items to the
 * RouteItemsSuppressButton base through SetRouteItems. A Page data object is stored. Any other
 * value clears the page, hides the control with Visibility Remove and resets the base data object
 * to null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Suppress button for pages
	/// </summary>
	public class PageSuppressButton : RouteItemsSuppressButton
	{
	  public override DataKind DataKind
	  {
	    get { return DataKind.Page; }
    }

	  public override bool Supports(ObjectDefinitionKind kind)
    {
      return kind == ObjectDefinitionKind.PageObjects;
    }

    public override ControlKind Kind
    {
      get { return ControlKind.PageSuppressButton; }
    }

    public override IDataObject DataObject
    {
      set
      {
        // The base receives the value before the kind check; the else branch then overwrites a
        // non-page value with null.
        base.DataObject = value;
        if (value != null && value.Kind == this.DataKind)
        {
          this.Page = value as Page;
          this.SetRouteItems(this.Page.RouteItems);
        }
        else
        {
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
        // Only a null page touches visibility.
        if (value == null)
        {
          this.Visibility.SetTypedExplicit(PritaNor.Blaise.Layout.Types.Visibility.Remove);
        }
      }
    }

    protected override IDataObject GetContextVariable()
    {
      // The stored page, or null, is the context variable.
      return this._page;
    }

    #region DefaultValues

    public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
    {
      return new StyleableFontDefinition(false);
    }
    #endregion

    private Page _page;
  }
}
