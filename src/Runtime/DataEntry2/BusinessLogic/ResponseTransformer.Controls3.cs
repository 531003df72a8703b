/*
 * Turns a layout control and everything inside it into a matching tree of data-contract objects.
 * One static method switches on the control's Kind and creates the contract type for that kind.
 * CopyTo moves the shared properties, then each case sets its own extras, such as text, border
 * width, corner radius, watermark, rich-text items or click action. Grid and Panel cases call the
 * method again on their children, so one call converts a whole subtree. After the switch, Enabled
 * is copied onto the result, and any kind with no case makes the method throw ArgumentException.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataConversion;
using Alignment = PritaNor.Blaise.Layout.Types.HorizontalAlignment;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using Button = PritaNor.Blaise.Layout.Controls.Button;
using CategoryButton = PritaNor.Blaise.Layout.Controls.CategoryButton;
using CategoryCheckBox = PritaNor.Blaise.Layout.Controls.CategoryCheckBox;
using CategoryRadioButton = PritaNor.Blaise.Layout.Controls.CategoryRadioButton;
using ClassificationControl = PritaNor.Blaise.Layout.Controls.ClassificationControl;
using DateControl = PritaNor.Blaise.Layout.Controls.DateControl;
using DropDownList = PritaNor.Blaise.Layout.Controls.DropDownList;
using Ellipse = PritaNor.Blaise.Layout.Controls.Ellipse;
using EnumerationTextBox = PritaNor.Blaise.Layout.Controls.EnumerationTextBox;
using Grid = PritaNor.Blaise.Layout.Controls.Grid;
using ImageControl = PritaNor.Blaise.Layout.Controls.ImageControl;
using IndexControl = PritaNor.Blaise.Layout.Controls.IndexControl;
using InputControl = PritaNor.Blaise.Layout.Controls.InputControl;
using LanguageSelector = PritaNor.Blaise.Layout.Controls.LanguageSelector;
using Line = PritaNor.Blaise.Layout.Controls.Line;
using LookupControl = PritaNor.Blaise.Layout.Controls.LookupControl;
using LookupTextBox = PritaNor.Blaise.Layout.Controls.LookupTextBox;
using NumberTextBox = PritaNor.Blaise.Layout.Controls.NumberTextBox;
using Panel = PritaNor.Blaise.Layout.Controls.Panel;
using ParallelTabs = PritaNor.Blaise.Layout.Controls.ParallelTabs;
using Rectangle = PritaNor.Blaise.Layout.Controls.Rectangle;
using SetTextBox = PritaNor.Blaise.Layout.Controls.SetTextBox;
using SpecialAnswerButton = PritaNor.Blaise.Layout.Controls.SpecialAnswerButton;
using SpecialAnswerCheckBox = PritaNor.Blaise.Layout.Controls.SpecialAnswerCheckBox;
using SpecialAnswerRadioButton = PritaNor.Blaise.Layout.Controls.SpecialAnswerRadioButton;
using StringTextBox = PritaNor.Blaise.Layout.Controls.StringTextBox;
using SuppressButton = PritaNor.Blaise.Layout.Controls.SuppressButton;
using TextControl = PritaNor.Blaise.Layout.Controls.TextControl;
using TimeControl = PritaNor.Blaise.Layout.Controls.TimeControl;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        
        /// <summary>
        /// Converts a control and all its contents to a DataContract object.
        /// </summary>
        public static BaseControl3 Convert3(Layout.Controls.BaseControl control)
        {
            // Every case below assigns a new contract object here, and the default case throws, so
            // the method never returns this initial value.
            BaseControl3 result = null;
            // The branch is chosen from the Kind value, not from the runtime type, so each `as`
            // cast below relies on Kind matching the real class. If they disagree, `as` yields
            // null.
            switch (control.Kind)
            {
                case Layout.Controls.ControlKind.Grid:
                    var grid = new Grid3();
                    // CopyTo receives the result of an `as` cast, so the overload is picked from
                    // the cast's static type (Grid here), not from the runtime type.
                    CopyTo(control as Grid, grid);
                    var g = control as Grid;
                    var childList = new List<BaseControl3>();
                    // Children are converted depth-first in their original order. An
                    // ArgumentException from any descendant with an unhandled kind ends the whole
                    // conversion, not just that child.
                    foreach (var elem in g.Children)
                    {
                        BaseControl3 contr3 = Convert3(elem);
                        if (contr3 != null)
                        {
                            childList.Add(contr3);
                        }
                        
                    }
                    // ToArray takes a snapshot of the collected children. A grid with no children
                    // gets an empty array rather than null.
                    grid.Children = childList.ToArray();
                    result = grid;
                    break;
                case Layout.Controls.ControlKind.Panel:
                    var panel = new Panel3();
                    var p = control as Panel;
                    CopyTo(p, panel);
                    // A panel holds at most one child. When it has none, Child on the contract
                    // object is left as constructed, and nothing is converted.
                    if (p.Child != null)
                    {
                        panel.Child = Convert3(p.Child);
                    }
                    // CornerRadius goes through Convert, the overload used in this method for
                    // style values, while text values below go through Convert3.
                    panel.CornerRadius = p.CornerRadius.TypedValue.Convert();
                    result = panel;
                    break;
                case Layout.Controls.ControlKind.Button:
                    var buttonControl = new Button3();
                    var button = control as Button;
                    CopyTo(button, buttonControl);
                    // The click action is converted together with the root's ID and RootPrefix.
                    // ImageControl and Hyperlink use the same pattern; the other button kinds in
                    // this method don't set OnClick.
                    buttonControl.OnClick = button.OnClick.Convert3(button.Root.ID, button.RootPrefix);
                    // Text is read from its typed value and converted to the contract text type
                    // with Convert3. Border width and corner radius use Convert.
                    buttonControl.Text = button.Text.TypedValue.Convert3(); 
                    buttonControl.BorderWidth = button.BorderWidth.TypedValue.Convert();
                    buttonControl.CornerRadius = button.CornerRadius.TypedValue.Convert();
                    result = buttonControl;
                    break;
                case Layout.Controls.ControlKind.SuppressButton:
                    var suppressButton = new SuppressButton3();
                    // Unlike Button, SpecialAnswerButton and CategoryButton, this case also copies
                    // BorderColor. It sets no OnClick.
                    var sb = control as SuppressButton;
                    CopyTo(sb, suppressButton);
                    suppressButton.Text = sb.Text.TypedValue.Convert3(); 
                    suppressButton.BorderWidth = sb.BorderWidth.TypedValue.Convert();
                    suppressButton.BorderColor = sb.BorderColor.TypedValue.Convert();
                    suppressButton.CornerRadius = sb.CornerRadius.TypedValue.Convert();
                    result = suppressButton;
                    break;
                // Category check boxes and radio buttons carry nothing beyond what CopyTo moves,
                // so no extra fields are set.
                case Layout.Controls.ControlKind.CategoryCheckBox:
                    var categoryCheckBox = new CategoryCheckBox3();
                    CopyTo(control as CategoryCheckBox, categoryCheckBox);
                    result = categoryCheckBox;
                    break; 
                case Layout.Controls.ControlKind.CategoryRadioButton:
                    var categoryRadioButton = new CategoryRadioButton3();
                    CopyTo(control as CategoryRadioButton, categoryRadioButton);
                    result = categoryRadioButton;
                    break;
                case Layout.Controls.ControlKind.ClassificationControl:
                    var classificationControl = new ClassificationControl3();
                    // Many input kinds in this method share two steps. Watermark is taken as-is
                    // from WatermarkDefinition, and WatermarkFont is converted from the
                    // FontDefinition of WatermarkFontName.
                    var cc = control as ClassificationControl;
                    CopyTo(cc, classificationControl);
                    classificationControl.Watermark = cc.WatermarkDefinition;
                    classificationControl.WatermarkFont = cc.WatermarkFontName.FontDefinition.Convert();
                    result = classificationControl;
                    break;
                case Layout.Controls.ControlKind.DateControl:
                    var dateControl = new DateControl3();
                    var dc = control as DateControl;
                    CopyTo(dc, dateControl);
                    dateControl.Watermark = dc.WatermarkDefinition;
                    dateControl.WatermarkFont = dc.WatermarkFontName.FontDefinition.Convert();
                    // DateControl and TimeControl are the only kinds here that also carry
                    // Appearance, converted from its typed value.
                    dateControl.Appearance = dc.Appearance.TypedValue.Convert();
                    result = dateControl;
                    break;
                case Layout.Controls.ControlKind.DropDownList:
                    var dropDownList = new DropDownList3();
                    var ddl = control as DropDownList;
                    CopyTo(ddl, dropDownList);
                    dropDownList.Watermark = ddl.WatermarkDefinition;
                    dropDownList.WatermarkFont = ddl.WatermarkFontName.FontDefinition.Convert();
                    // RichTextItems goes through a Convert3 overload for item collections and is
                    // then turned into an array. ParallelTabs and IndexControl follow the same
                    // steps.
                    dropDownList.RichTextItems = Convert3(ddl.RichTextItems).ToArray();
                    result = dropDownList;
                    break;
                case Layout.Controls.ControlKind.LookupControl:
                    var lookupControl = new LookupControl3();
                    var lc = control as LookupControl;
                    CopyTo(lc, lookupControl);
                    lookupControl.Watermark = lc.WatermarkDefinition;
                    lookupControl.WatermarkFont = lc.WatermarkFontName.FontDefinition.Convert();
                    result = lookupControl;
                    break;
                case Layout.Controls.ControlKind.NumberTextBox:
                    var numberTextBox = new NumberTextBox3();
                    var nb = control as NumberTextBox;
                    CopyTo(nb, numberTextBox);
                    numberTextBox.Watermark = nb.WatermarkDefinition;
                    numberTextBox.WatermarkFont = nb.WatermarkFontName.FontDefinition.Convert();
                    result = numberTextBox;
                    break;
                case Layout.Controls.ControlKind.StringTextBox:
                    var stringTextBox = new StringTextBox3();
                    var stb = control as StringTextBox;
                    CopyTo(stb, stringTextBox);
                    stringTextBox.Watermark = stb.WatermarkDefinition;
                    stringTextBox.WatermarkFont = stb.WatermarkFontName.FontDefinition.Convert();
                    // PasswordChar is passed on as its raw typed value, without going through any
                    // conversion.
                    stringTextBox.PasswordChar = stb.PasswordChar.TypedValue;
                    result = stringTextBox;
                    break;
                case Layout.Controls.ControlKind.TimeControl:
                    var timeControl = new TimeControl3();
                    var tc = control as TimeControl;
                    CopyTo(tc, timeControl);
                    timeControl.Watermark = tc.WatermarkDefinition;
                    timeControl.WatermarkFont = tc.WatermarkFontName.FontDefinition.Convert();
                    timeControl.Appearance = tc.Appearance.TypedValue.Convert();
                    result = timeControl;
                    break;
                // SpecialAnswerButton copies the same text, border width and corner radius as
                // Button, but sets no OnClick.
                case Layout.Controls.ControlKind.SpecialAnswerButton:
                    var specialAnswerButtonControl = new SpecialAnswerButton3();
                    var sa = control as SpecialAnswerButton;
                    CopyTo(sa, specialAnswerButtonControl);
                    specialAnswerButtonControl.Text = sa.Text.TypedValue.Convert3();
                    specialAnswerButtonControl.BorderWidth = sa.BorderWidth.TypedValue.Convert();
                    specialAnswerButtonControl.CornerRadius = sa.CornerRadius.TypedValue.Convert();
                    result = specialAnswerButtonControl;
                    break;
                case Layout.Controls.ControlKind.SpecialAnswerCheckBox:
                    var specialAnswerCheckBox = new SpecialAnswerCheckBox3();
                    CopyTo(control as SpecialAnswerCheckBox, specialAnswerCheckBox);
                    result = specialAnswerCheckBox;
                    break;
                case Layout.Controls.ControlKind.SpecialAnswerRadioButton:
                    var specialAnswerRadioButton = new SpecialAnswerRadioButton3();
                    CopyTo(control as SpecialAnswerRadioButton, specialAnswerRadioButton);
                    result = specialAnswerRadioButton;
                    break;
                // The ResponseRadioButton kind is mapped to the general ResponseControl3 contract
                // type, not to a radio-specific one.
                case Layout.Controls.ControlKind.ResponseRadioButton:
                    var responseControl = new ResponseControl3();
                    CopyTo(control as ResponseRadioButton, responseControl);
                    result = responseControl;
                    break;
                case Layout.Controls.ControlKind.ErrorText:
                    var errorTextControl = new ErrorTextControl3();
                    // ErrorText is not among the shared text kinds further down. It gets its own
                    // contract type, ErrorTextControl3, though it also copies only the text.
                    var et = control as ErrorText;
                    CopyTo(et, errorTextControl);
                    errorTextControl.Text = et.Text.TypedValue.Convert3(); 
                    result = errorTextControl;
                    break;
                
                // CategoryButton sets text, border width and corner radius, the same as
                // SpecialAnswerButton, and no click action.
                case Layout.Controls.ControlKind.CategoryButton:
                    var cb = new CategoryButton3();
                    var cbControl = control as CategoryButton;
                    CopyTo(cbControl, cb);
                    cb.Text = cbControl.Text.TypedValue.Convert3();
                    cb.BorderWidth = cbControl.BorderWidth.TypedValue.Convert();
                    cb.CornerRadius = cbControl.CornerRadius.TypedValue.Convert();
                    result = cb;
                    break;
                // The text kinds all arrive as TextControl and are sent as a plain TextControl3
                // with text only, and none of these kinds gets children from this method.
                case Layout.Controls.ControlKind.CategoryText:
                case Layout.Controls.ControlKind.DatamodelText:
                case Layout.Controls.ControlKind.FieldText:
                case Layout.Controls.ControlKind.GroupText:
                case Layout.Controls.ControlKind.PageIndex:
                case Layout.Controls.ControlKind.SpecialAnswerText:
                case Layout.Controls.ControlKind.Label:
                case Layout.Controls.ControlKind.SystemErrorText:
                    // Eight layout kinds all produce this one contract type, so the result's type
                    // does not show which of them it came from.
                    var tc3 = new TextControl3();
                    var t = control as TextControl;
                    CopyTo(t, tc3);
                    tc3.Text = t.Text.TypedValue.Convert3(); 
                    result = tc3;
                    break;
                // ImageControl copies Source, URI and Opacity as raw typed values. Only Stretch is
                // converted, and its click action is converted with the root ID and prefix as for
                // Button.
                case Layout.Controls.ControlKind.ImageControl:
                    var ic = new ImageControl3();
                    var i = control as ImageControl;
                    CopyTo(i, ic);
                    ic.Source = i.Source.TypedValue;
                    ic.URI = i.URI.TypedValue;
                    ic.Opacity = i.Opacity.TypedValue;
                    ic.Stretch = i.Stretch.TypedValue.Convert();
                    ic.OnClick = i.OnClick.Convert3(i.Root.ID, i.RootPrefix);
                    result = ic;
                    break;
                case Layout.Controls.ControlKind.Hyperlink:
                    var hc = new HyperLink3();
                    var h = control as Hyperlink;
                    CopyTo(h, hc);
                    hc.OnClick = h.OnClick.Convert3(h.Root.ID, h.RootPrefix);
                    hc.Text = h.Text.TypedValue.Convert3(); 
                    // The hyperlink is the only kind in this method that sets horizontal and
                    // vertical text alignment, and each is converted from its typed value.
                    hc.HorizontalTextAlignment = h.HorizontalTextAlignment.TypedValue.Convert();
                    hc.VerticalTextAlignment = h.VerticalTextAlignment.TypedValue.Convert();
                    result = hc;
                    break;
                case Layout.Controls.ControlKind.LanguageSelector:
                    var langSelector = new LanguageSelector3();
                    // The language selector only gets the shared properties from CopyTo.
                    CopyTo(control as LanguageSelector, langSelector);
                    result = langSelector;
                    break;
                case Layout.Controls.ControlKind.ParallelTabs:
                    var pc = new ParallelTabs3();
                    // ParallelTabs converts its rich-text items the same way as DropDownList and
                    // IndexControl, and sets nothing else of its own.
                    var p1 = control as ParallelTabs; 
                    CopyTo(p1, pc);
                    pc.RichTextItems = Convert3(p1.RichTextItems).ToArray();
                    result = pc;
                    break;
                case Layout.Controls.ControlKind.Ellipse:
                    // Ellipse and Line only get shared properties. Rectangle below additionally
                    // carries CornerRadius.
                    var ec = new Ellipse3();
                    CopyTo(control as Ellipse, ec);
                    result = ec;
                    break;
                case Layout.Controls.ControlKind.Line:
                    var lc1 = new Line3();
                    CopyTo(control as Line, lc1);
                    result = lc1;
                    break;
                case Layout.Controls.ControlKind.Rectangle:
                    var rc = new Rectangle3();
                    var r = control as Rectangle;
                    CopyTo(r, rc);
                    rc.CornerRadius = r.CornerRadius.TypedValue.Convert();
                    result = rc;
                    break;
                case Layout.Controls.ControlKind.EnumerationTextBox:
                    // EnumerationTextBox, SetTextBox and LookupTextBox take the same two watermark
                    // steps as the other text-entry kinds.
                    var etb = new EnumerationTextBox3();
                    var e = control as EnumerationTextBox;
                    CopyTo(e, etb);
                    etb.Watermark = e.WatermarkDefinition;
                    etb.WatermarkFont = e.WatermarkFontName.FontDefinition.Convert();
                    result = etb;
                    break;
                case Layout.Controls.ControlKind.SetTextBox:
                    var stb1 = new SetTextBox3();
                    var st1 = control as SetTextBox;
                    CopyTo(st1, stb1);
                    stb1.Watermark = st1.WatermarkDefinition;
                    stb1.WatermarkFont = st1.WatermarkFontName.FontDefinition.Convert();
                    result = stb1;
                    break;
                case Layout.Controls.ControlKind.LookupTextBox:
                    var ltb = new LookupTextBox3();
                    var l = control as LookupTextBox;
                    CopyTo(l, ltb);
                    ltb.Watermark = l.WatermarkDefinition;
                    ltb.WatermarkFont = l.WatermarkFontName.FontDefinition.Convert();
                    result = ltb;
                    break;
                case Layout.Controls.ControlKind.NumberSlider:
                    var nsc = new NumberSlider3();
                    // The slider is cast to the base InputControl type, so the InputControl
                    // overload of CopyTo is used. The slider also gets no watermark, unlike the
                    // text-entry kinds.
                    CopyTo(control as InputControl, nsc);
                    result = nsc;
                    break;
                case Layout.Controls.ControlKind.IndexControl:
                    var ic1 = new IndexControl3();
                    var i1 = control as IndexControl;
                    CopyTo(i1, ic1);
                    // Index controls only add rich-text items, built the same way as for
                    // DropDownList.
                    ic1.RichTextItems = Convert3(i1.RichTextItems).ToArray();
                    result = ic1;
                    break;
                // Any Kind without a case ends up here, including any newly added one, so a new
                // control kind needs its own case before pages containing it can be converted.
                default:
                    throw new ArgumentException(string.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
            }
            // Enabled is set once for every kind, after the kind-specific fields, instead of being
            // repeated in each case.
            if (result != null)
            {
                // The contract gets Enabled as the layout's current typed value, a plain value
                // taken at the moment of conversion.
                result.Enabled = control.Enabled.TypedValue;
            }

            // The returned object is either the single converted control or the root of a
            // converted subtree when it is a Grid or Panel.
            return result;
        }
    }
}
