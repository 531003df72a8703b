/*
 * Turns a tree of layout controls into the matching tree of data-contract controls, choosing the
 * contract type from each control's Kind. Convert recurses into a Grid's children and a Panel's
 * single child, and skips logical runtime kinds by returning null. Each case creates the contract
 * object, runs the CopyTo overload for that pair of types, then sets text, click actions or border
 * width as needed. After the switch, the CopyTo overload for IBaseControlExplicit fills the fields
 * every control shares: cell position, ID, visibility, background, margin, alignment and size. No
 * state is kept between calls; everything moves through arguments and return values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlKind = PritaNor.Blaise.Layout.Controls.ControlKind;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PropertyStyle = PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle;
using IHasBackground = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBackground;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    /// <summary>
    /// Convert the layouted response from the route engine into a data contract
    /// </summary>
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Convert a ControlBase to a DataContract
        /// </summary>
        public static BaseControl Convert(PritaNor.Blaise.Layout.Controls.BaseControl control)
        {
            // Starts as null and stays null only for the runtime and placeholder kinds, which have
            // no case body that assigns it.
            BaseControl result = null;
            // The switch is on Kind, not on the object's class. Each 'as' cast below relies on
            // Kind matching the real class; if they disagree the cast yields null, and reading a
            // member of it, such as Children or OnClick, throws NullReferenceException.
            switch (control.Kind)
            {
                case ControlKind.Grid:
                    var grid = new Grid();
                    // The kind-specific copy runs before the children are converted, so anything
                    // it sets on the grid is already in place when the Children array is assigned.
                    ResponseTransformer.CopyTo(control as PritaNor.Blaise.Layout.Controls.Grid, grid);
                    var layoutGrid = control as PritaNor.Blaise.Layout.Controls.Grid;
                    var children = new List<BaseControl>();
                    // Each child goes back through the full Convert, so nesting is handled by
                    // recursion and the depth follows the layout tree. An exception thrown for any
                    // descendant, such as the default case for an unknown kind, aborts the
                    // conversion of the whole tree.
                    foreach (var c in layoutGrid.Children)
                    {
                        var child = ResponseTransformer.Convert(c);
                        // A null child means a runtime item or other logical element. It is skipped
                        // rather than stored, so Children never holds null entries and may end up
                        // shorter than the layout's child list.
                        if (child != null)
                        {
                            children.Add(child);
                        }   
                    }

                    // An empty layout grid, or one whose children are all runtime items, gives an
                    // empty array rather than null.
                    grid.Children = children.ToArray();
                    result = grid;
                    break;
                case ControlKind.Panel:
                    var panel = new Panel();
                    var layoutPanel = control as PritaNor.Blaise.Layout.Controls.Panel;
                    ResponseTransformer.CopyTo(layoutPanel, panel);
                    // Convert reads control.Kind at once, so passing a null child would throw;
                    // this check leaves Child unset instead.
                    if (layoutPanel.Child != null)
                    {
                        // A panel whose child converts to null (a runtime item) ends up with a null
                        // Child, the same as a panel with no child.
                        panel.Child = ResponseTransformer.Convert(layoutPanel.Child);
                    }
                    result = panel;
                    break;
                case ControlKind.Button:
                    var button = new Button();
                    var layoutButton = control as PritaNor.Blaise.Layout.Controls.Button;
                    ResponseTransformer.CopyTo(layoutButton, button);
                    // The action is converted using the ID and prefix of the button's root, not
                    // the button's own ID, so the same click action can resolve differently under
                    // a different root.
                    button.OnClick = ActionDataContractConvert.Convert(layoutButton.OnClick, layoutButton.Root.ID, layoutButton.RootPrefix);

                    // The contract keeps a single number, so only the Left side of the layout
                    // thickness is used. For example, Left 2, Top 1, Right 3, Bottom 1 gives a
                    // BorderWidth of 2, and the other three sides are dropped.
                    button.BorderWidth = layoutButton.BorderWidth.TypedValue.Left;
                    // The Text property's typed value goes through the Convert overload that
                    // matches its type, not through this control overload.
                    button.Text = ResponseTransformer.Convert(layoutButton.Text.TypedValue);
                    result = button;
                    break;
                // Unlike Button, this kind gets text but no border width and no click action.
                case ControlKind.SuppressButton:
                    var layoutSuppressButton = control as PritaNor.Blaise.Layout.Controls.SuppressButton;
                    var contractSuppressButton = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SuppressButton();
                    ResponseTransformer.CopyTo(layoutSuppressButton, contractSuppressButton);
                    contractSuppressButton.Text = ResponseTransformer.Convert(layoutSuppressButton.Text.TypedValue);
                    result = contractSuppressButton;
                    break;
                // This case and the input-control cases that follow do nothing beyond the
                // type-specific CopyTo, so any field particular to these controls has to be set
                // inside those overloads.
                case ControlKind.CategoryCheckBox:
                    var layoutCategoryCheckBox = control as PritaNor.Blaise.Layout.Controls.CategoryCheckBox;
                    var contractCategoryCheckBox = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.CategoryCheckBox();
                    ResponseTransformer.CopyTo(layoutCategoryCheckBox, contractCategoryCheckBox);
                    result = contractCategoryCheckBox;
                    break;
                case ControlKind.CategoryRadioButton:
                    var layoutCategoryRadioButton = control as PritaNor.Blaise.Layout.Controls.CategoryRadioButton;
                    var contractCategoryRadioButton = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.CategoryRadioButton();
                    ResponseTransformer.CopyTo(layoutCategoryRadioButton, contractCategoryRadioButton);
                    result = contractCategoryRadioButton;
                    break;
                case ControlKind.ClassificationControl:
                    PritaNor.Blaise.Layout.Controls.ClassificationControl layoutClassificationControl = control as PritaNor.Blaise.Layout.Controls.ClassificationControl;
                    PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ClassificationControl contractClassificationControl = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ClassificationControl();
                    ResponseTransformer.CopyTo(layoutClassificationControl, contractClassificationControl);
                    result = contractClassificationControl;
                    break;
                case ControlKind.DateControl:
                    var layoutDateControl = control as PritaNor.Blaise.Layout.Controls.DateControl;
                    var contractDateControl = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.DateControl();
                    ResponseTransformer.CopyTo(layoutDateControl, contractDateControl);
                    result = contractDateControl;
                    break;
                case ControlKind.DropDownList:
                    var layoutDropDownList = control as PritaNor.Blaise.Layout.Controls.DropDownList;
                    var contractDropDownList = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.DropDownList();
                    ResponseTransformer.CopyTo(layoutDropDownList, contractDropDownList);
                    result = contractDropDownList;
                    break;
                case ControlKind.LookupControl:
                    var layoutLookupControl = control as PritaNor.Blaise.Layout.Controls.LookupControl;
                    var contractLookupControl = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.LookupControl();
                    ResponseTransformer.CopyTo(layoutLookupControl, contractLookupControl);
                    result = contractLookupControl;
                    break;
                case ControlKind.NumberTextBox:
                    var layoutNumberTextBox = control as PritaNor.Blaise.Layout.Controls.NumberTextBox;
                    var contractNumberTextBox = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.NumberTextBox();
                    ResponseTransformer.CopyTo(layoutNumberTextBox, contractNumberTextBox);
                    result = contractNumberTextBox;
                    break;
                case ControlKind.StringTextBox:
                    var layoutStringTextBox = control as PritaNor.Blaise.Layout.Controls.StringTextBox;
                    var contractStringTextBox = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.StringTextBox();
                    ResponseTransformer.CopyTo(layoutStringTextBox, contractStringTextBox);
                    result = contractStringTextBox;
                    break;
                case ControlKind.TimeControl:
                    var layoutTimeControl = control as PritaNor.Blaise.Layout.Controls.TimeControl;
                    var contractTimeControl = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.TimeControl();
                    ResponseTransformer.CopyTo(layoutTimeControl, contractTimeControl);
                    result = contractTimeControl;
                    break;
                case ControlKind.SpecialAnswerButton:
                    var layoutSpecialAnswerButton = control as PritaNor.Blaise.Layout.Controls.SpecialAnswerButton;
                    var contractSpecialAnswerButton = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SpecialAnswerButton();
                    ResponseTransformer.CopyTo(layoutSpecialAnswerButton, contractSpecialAnswerButton);
                    contractSpecialAnswerButton.BorderWidth = layoutSpecialAnswerButton.BorderWidth.TypedValue.Left;
                    contractSpecialAnswerButton.Text = ResponseTransformer.Convert(layoutSpecialAnswerButton.Text.TypedValue);
                    result = contractSpecialAnswerButton;
                    break;
                case ControlKind.SpecialAnswerCheckBox:
                    var layoutSpecialAnswerCheckBox = control as PritaNor.Blaise.Layout.Controls.SpecialAnswerCheckBox;
                    var contractSpecialAnswerCheckBox = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SpecialAnswerCheckBox();
                    ResponseTransformer.CopyTo(layoutSpecialAnswerCheckBox, contractSpecialAnswerCheckBox);
                    result = contractSpecialAnswerCheckBox;
                    break;
                case ControlKind.SpecialAnswerRadioButton:
                    var layoutSpecialAnswerRadioButton = control as PritaNor.Blaise.Layout.Controls.SpecialAnswerRadioButton;
                    var contractSpecialAnswerRadioButton = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SpecialAnswerRadioButton();
                    ResponseTransformer.CopyTo(layoutSpecialAnswerRadioButton, contractSpecialAnswerRadioButton);
                    result = contractSpecialAnswerRadioButton;
                    break;
                // The layout radio button becomes the contract type ResponseControl; the names of
                // the two types do not match.
                case ControlKind.ResponseRadioButton:
                    var layoutResponseRadioButton = control as PritaNor.Blaise.Layout.Controls.ResponseRadioButton;
                    var contractResponseRadioButton = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ResponseControl();
                    ResponseTransformer.CopyTo(layoutResponseRadioButton, contractResponseRadioButton);
                    result = contractResponseRadioButton;
                    break;
                // ErrorText gets its own contract type, ErrorTextControl, while SystemErrorText is
                // handled below with the plain text kinds and becomes a TextControl.
                case ControlKind.ErrorText:
                    var layoutErrorText = control as PritaNor.Blaise.Layout.Controls.ErrorText;
                    var contractErrorText = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ErrorTextControl();
                    ResponseTransformer.CopyTo(layoutErrorText, contractErrorText);
                    contractErrorText.Text = ResponseTransformer.Convert(layoutErrorText.Text.TypedValue);
                    result = contractErrorText;
                    break;
                case ControlKind.CategoryButton:
                    var layoutCategoryButton = control as PritaNor.Blaise.Layout.Controls.CategoryButton;
                    var contractCategoryButton = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.CategoryButton();
                    ResponseTransformer.CopyTo(layoutCategoryButton, contractCategoryButton);
                    contractCategoryButton.BorderWidth = layoutCategoryButton.BorderWidth.TypedValue.Left;
                    contractCategoryButton.Text = ResponseTransformer.Convert(layoutCategoryButton.Text.TypedValue);
                    result = contractCategoryButton;
                    break;
                // All eight kinds share one path and one contract type, TextControl. Each must be
                // a layout TextControl for the cast to succeed. A new plain-text kind needs only
                // another case label here.
                case ControlKind.CategoryText:
                case ControlKind.DatamodelText:
                case ControlKind.FieldText:
                case ControlKind.GroupText:
                case ControlKind.Label:
                case ControlKind.PageIndex:
                case ControlKind.SpecialAnswerText:
                case ControlKind.SystemErrorText:
                    var layoutTextControl = control as PritaNor.Blaise.Layout.Controls.TextControl;
                    var contractTextControl = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.TextControl();
                    ResponseTransformer.CopyTo(layoutTextControl, contractTextControl);
                    contractTextControl.Text = ResponseTransformer.Convert(layoutTextControl.Text.TypedValue);
                    result = contractTextControl;
                    break;
                case ControlKind.ImageControl:
                    var layoutImageControl = control as PritaNor.Blaise.Layout.Controls.ImageControl;
                    var contractImageControl = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ImageControl();
                    ResponseTransformer.CopyTo(layoutImageControl, contractImageControl);
                    // The image address is taken straight from the typed Source value, with no
                    // conversion.
                    contractImageControl.URI = layoutImageControl.Source.TypedValue;
                    contractImageControl.OnClick = ActionDataContractConvert.Convert(layoutImageControl.OnClick, layoutImageControl.Root.ID, layoutImageControl.RootPrefix);
                    // AltText is given a new, empty RichText; nothing is read from the layout
                    // control for it.
                    contractImageControl.AltText = new RichText();
                    result = contractImageControl;
                    break;
                case ControlKind.Hyperlink:
                    var layoutHyperLink = control as PritaNor.Blaise.Layout.Controls.Hyperlink;
                    var contractHyperLink = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.HyperLink();
                    ResponseTransformer.CopyTo(layoutHyperLink, contractHyperLink);
                    // The link's action is converted with its root's ID and prefix, the same way
                    // as for Button and ImageControl.
                    contractHyperLink.OnClick = ActionDataContractConvert.Convert(layoutHyperLink.OnClick, layoutHyperLink.Root.ID, layoutHyperLink.RootPrefix);
                    // DescriptionText and AltText both start as new, empty RichText objects,
                    // separate from the layout control.
                    contractHyperLink.DescriptionText = new RichText();
                    contractHyperLink.AltText = new RichText();
                    result = contractHyperLink;
                    break;
                case ControlKind.LanguageSelector:
                    var layoutLanguageSelector = control as PritaNor.Blaise.Layout.Controls.LanguageSelector;
                    var contractLanguageSelector = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.LanguageSelector();
                    ResponseTransformer.CopyTo(layoutLanguageSelector, contractLanguageSelector);
                    result = contractLanguageSelector;
                    break;
                case ControlKind.ParallelTabs:
                    var layoutParallelTabs = control as PritaNor.Blaise.Layout.Controls.ParallelTabs;
                    var contractParallelTabs = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ParallelTabs();
                    ResponseTransformer.CopyTo(layoutParallelTabs, contractParallelTabs);
                    result = contractParallelTabs;
                    break;
                // The shape kinds (Ellipse, Line, Rectangle) get only the type-specific copy; the
                // shared fields are added after the switch.
                case ControlKind.Ellipse:
                    var layoutEllipse = control as PritaNor.Blaise.Layout.Controls.Ellipse;
                    var contractEllipse = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Ellipse();
                    ResponseTransformer.CopyTo(layoutEllipse, contractEllipse);
                    result = contractEllipse;
                    break;
                case ControlKind.Line:
                    var layoutLine = control as PritaNor.Blaise.Layout.Controls.Line;
                    var contractLine = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Line();
                    ResponseTransformer.CopyTo(layoutLine, contractLine);
                    result = contractLine;
                    break;
                case ControlKind.Rectangle:
                    var layoutRectangle = control as PritaNor.Blaise.Layout.Controls.Rectangle;
                    var contractRectangle = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Rectangle();
                    ResponseTransformer.CopyTo(layoutRectangle, contractRectangle);
                    result = contractRectangle;
                    break;
                case ControlKind.RuntimeItem:
                case ControlKind.RuntimeGrid:
                case ControlKind.RuntimeChoice:
                case ControlKind.UserDefinedPlaceholder:
                case ControlKind.RouteItemsArea:
                    // Runtime items and placeholders are purely logical and have no screen form, so result stays null.
                    // Callers must accept a null return, as the grid loop does by dropping null
                    // children.
                    break;
                // Any ControlKind with no case label ends up here, so a new kind must be given a
                // case, or any page that contains it fails to convert. The message includes the
                // kind's value.
                default:
                    throw new ArgumentException(string.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
            }
            // Runs for every kind, including the runtime item kinds, whose result is still null. The cast
            // then yields null and the copy does nothing, so those come back as null. Position,
            // margin, alignment, visibility and size are applied here after the kind-specific
            // copy, so any of those fields set in a case above are overwritten.
            ResponseTransformer.CopyTo(control, result as IBaseControlExplicit);
            // Returns null for the runtime kinds; otherwise returns a fully populated contract
            // control.
            return result;
        }

        /// <summary>
        /// Copy from PritaNor.Blaise.Layout.Controls.BaseControl to PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl
        /// </summary>
        private static void CopyTo(this PritaNor.Blaise.Layout.Controls.BaseControl control, IBaseControl target, List<PropertyStyle> propertyStyles)
        {
            // The grid cell position and span come from the layout control's getter methods, so
            // the contract control lands in the same cell of its parent grid.
            target.ColumnIndex = control.GetColumnIndex().Value;
            target.RowIndex = control.GetRowIndex().Value;
            target.ColSpan = control.GetColSpan().Value;
            target.RowSpan = control.GetRowSpan().Value;
            target.ID = control.ID;
            // This overload and the explicit-interface overload both set Visibility from the same
            // getter through the same conversion, so on that path the second write gives the same
            // value.
            target.Visibility = TypesConvert.Convert(control.GetVisibility());

            // With a null list, only position, ID and visibility are copied. The
            // explicit-interface overload always passes null, so on that path this block is
            // skipped and the same values are set directly on the target instead.
            if (propertyStyles != null)
            {
                // A property is added to the list only when the layout control does not already
                // treat it as a control style, matched by exact name. The list can get up to six
                // entries, always in this order: Height, Width, Margin, HorizontalAlignment,
                // VerticalAlignment, Background. For example, if Height and Background are control
                // styles, four entries are added. Entries are only appended, so calling this twice
                // with the same list adds duplicates.
                if (!control.IsPropertyControlStyle("Height"))
                {
                    propertyStyles.Add(new PropertyStyle() { Name = "Height", Value = new UnitPropertyValue201606() { Value = TypesConvert.Convert(control.GetHeight()) } });
                }
                if (!control.IsPropertyControlStyle("Width"))
                {
                    propertyStyles.Add(new PropertyStyle() { Name = "Width", Value = new UnitPropertyValue201606() { Value = TypesConvert.Convert(control.GetWidth()) } });
                }
                if (!control.IsPropertyControlStyle("Margin"))
                {
                    propertyStyles.Add(new PropertyStyle() { Name = "Margin", Value = new ThicknessPropertyValue201606() { Value = TypesConvert.Convert(control.GetMargin()) } });
                }
                if (!control.IsPropertyControlStyle("HorizontalAlignment"))
                {
                    propertyStyles.Add(new PropertyStyle() { Name = "HorizontalAlignment", Value = new HorizontalAlignmentPropertyValue201606() { Value = TypesConvert.Convert(control.GetHorizontalAlignment()) } });
                }
                if (!control.IsPropertyControlStyle("VerticalAlignment"))
                {
                    propertyStyles.Add(new PropertyStyle() { Name = "VerticalAlignment", Value = new VerticalAlignmentPropertyValue201606() { Value = TypesConvert.Convert(control.GetVerticalAlignment()) } });
                }
                if (!control.IsPropertyControlStyle("Background"))
                {
                    // Background in the style list uses Convert2, the same conversion used for
                    // IHasBackground2 targets below, not the Convert used for IHasBackground.
                    propertyStyles.Add(new PropertyStyle() { Name = "Background", Value = new BrushPropertyValue201606() { Value = TypesConvert.Convert2(control.GetBackground()) } });
                }
            }
        }

        /// <summary>
        /// Copy from PritaNor.Blaise.Layout.Controls.BaseControl to PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit
        /// </summary>
        private static void CopyTo(this PritaNor.Blaise.Layout.Controls.BaseControl control, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControlExplicit target)
        {
            // Null means the contract type does not implement the explicit interface, or the
            // control was a runtime item. Nothing is copied in either case.
            if (target != null)
            {
                // Copies cell position, ID and visibility first; the null list skips the
                // property-style entries.
                ResponseTransformer.CopyTo(control, target, null);

                // IHasBackground is checked first, so a target that implements both interfaces
                // gets only the Convert result. A target that implements neither gets no
                // background at all.
                var hasBackground = target as IHasBackground;
                if (hasBackground != null)
                {
                    hasBackground.Background = TypesConvert.Convert(control.GetBackground());
                }
                else
                {
                    var hasBackground2 = target as IHasBackground2;
                    if (hasBackground2 != null)
                    {
                        hasBackground2.Background = TypesConvert.Convert2(control.GetBackground());
                    }
                }

                // A new contract Thickness is built from the four sides, so the target holds its
                // own margin object and not the layout one. GetMargin is called once for each
                // side.
                target.Margin = new PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness()
                {
                    Left = control.GetMargin().Left,
                    Top = control.GetMargin().Top,
                    Right = control.GetMargin().Right,
                    Bottom = control.GetMargin().Bottom
                };

                target.HorizontalAlignment = TypesConvert.Convert(control.GetHorizontalAlignment());
                target.VerticalAlignment = TypesConvert.Convert(control.GetVerticalAlignment());
                target.Visibility = TypesConvert.Convert(control.GetVisibility());

                // Size is read from the typed Height and Width properties, while the style-list
                // branch above uses GetHeight and GetWidth. A change to how size is worked out has
                // to be made in both places to keep the two paths the same.
                target.Height = TypesConvert.Convert(control.Height.TypedValue);
                target.Width = TypesConvert.Convert(control.Width.TypedValue);
            }
        }
    }
}
