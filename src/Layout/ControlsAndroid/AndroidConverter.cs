/*
 * Converts layout data-contract descriptions into Android views, drawables, typefaces, text spans
 * and layout parameters, and turns text typed on the device back into the data layer's invariant
 * form. The rich text factories build Blaise controls, fill in their measured-control fields and
 * grid position, and then derive a background through GetBackgroundDrawable. GetBackgroundDrawable
 * turns a brush into a drawable with CreateDrawable and adds a stroke and corner radii scaled by
 * display density. AddRichText walks paragraphs, runs and elements into one
 * SpannableStringBuilder, and a running character offset keeps every span aligned with the text
 * already appended. The sizing helpers measure text with StaticLayout, and UpdateProperty and
 * SetControlValue translate runtime property changes. All of them share the static Helper context,
 * display metrics and embedded font table.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Shared.Util;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Net.Wifi;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using Orientation = Android.Graphics.Drawables.GradientDrawable.Orientation;
using Bitmap = Android.Graphics.Bitmap;
using GridUnit = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit;
using HorizontalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment;
using VerticalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment;
using TableRow = Android.Widget.TableRow;
using Thickness = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness;
using Unit = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit;
using Button = Android.Widget.Button;
using ActionsEventHandler = PritaNor.Blaise.Layout.Actions.ActionsEventHandler;
using BrushType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.BrushType;
using ControlKind = PritaNor.Blaise.Layout.Measurement.ControlKind;
using Convert = System.Convert;
using CornerRadius = PritaNor.Blaise.Runtime.DataContract.Layout.Types.CornerRadius;
using GotoUriAction = PritaNor.Blaise.Layout.Actions.GotoUriAction;
using IAction = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IAction;
using UnitType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.UnitType;
using Visibility = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility;


namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public static partial class AndroidConverter
    {
        public enum LayoutType
        {
            Table,
            Row,
            Linear
        }

        /// <summary>
        /// Records a control's grid position by writing its column and row index onto the measured
        /// control. Every rich text factory below calls it after setting sizes, alignment and
        /// spans, so these two fields are the only per-call placement data. The indices are stored
        /// as given, with no range check.
        /// </summary>
        public static void FillProperties(IMeasuredControl measuredControl, int colIndex, int rowIndex)
        {
            measuredControl.ColumnIndex = colIndex;
            measuredControl.RowIndex = rowIndex; 
        }

        /// <summary>
        /// Builds an empty label cell for rich text. The label is auto-sized both ways, centred
        /// vertically and left-aligned within its cell, and takes one column and one row. The two
        /// content alignment arguments are stored on the measured control and also applied to the
        /// view as gravity. No text is set here, so the caller fills the label after creation.
        /// </summary>
        public static Blaise.Layout.ControlsAndroid.BlaiseLabel CreateRichTextTableTextControl(int colIndex,
            int rowIndex, VerticalAlignment verticalTextAlignment,
            HorizontalAlignment horizontalTextAlignment, bool isLeftToRight)
        {
            var label = new Blaise.Layout.ControlsAndroid.BlaiseLabel(Helper.Context, null);
            // Auto width and height let measurement size the cell to whatever content is later put
            // into the label.
            label.MeasuredControl.Width = new Unit() { UnitType = UnitType.Auto };
            label.MeasuredControl.Height = new Unit() { UnitType = UnitType.Auto };
            label.MeasuredControl.Visibility = Visibility.Visible;
            label.MeasuredControl.VerticalAlignment = VerticalAlignment.Center;
            label.MeasuredControl.ControlKind = ControlKind.Text;
            label.MeasuredControl.HorizontalAlignment = HorizontalAlignment.Left;
            label.MeasuredControl.VerticalContentAlignment = verticalTextAlignment;
            label.MeasuredControl.HorizontalContentAlignment = horizontalTextAlignment;
            // Each rich text piece occupies exactly one cell, and every factory below sets the
            // same pair of spans.
            label.MeasuredControl.ColSpan = 1;
            label.MeasuredControl.RowSpan = 1;
            
            FillProperties(label.MeasuredControl, colIndex, rowIndex);
            
            // SetTextAlignment acts on MeasuredControl.View, so it only changes the label when
            // that view is a TextView. It sets gravity and, from API 17, the text direction taken
            // from isLeftToRight.
            SetTextAlignment(label.MeasuredControl, verticalTextAlignment, horizontalTextAlignment, isLeftToRight);

            return label;
        }

        /// <summary>
        /// Create an ActionButton, part of RichText
        /// </summary>
        /// <param name="buttonElement">ButtonElement of the rich text</param>
        /// <returns></returns>
        public static Blaise.Layout.ControlsAndroid.BlaiseActionsButton CreateRichTextTableButton(
            int colIndex,
            int rowIndex, bool isLeftToRight, IButtonElement buttonElement)
        {
            // The action list is built before the button because the handler is handed to the
            // button's constructor. GetActions never returns null, so a button without click
            // actions still gets a handler, holding an empty collection.
            var actionsEventHandler = new ActionsEventHandler() { Actions = GetActions(buttonElement) };
            var button = new Blaise.Layout.ControlsAndroid.BlaiseActionsButton(Helper.Context, actionsEventHandler, null);
            // Unlike the label and hyperlink, a button keeps the element's own size. Unit type and
            // value are copied into fresh Unit objects for width and height, so the measured
            // control holds its own instances.
            button.MeasuredControl.Width = new Unit() { UnitType = buttonElement.Width.UnitType, Value = buttonElement.Width.Value };
            button.MeasuredControl.Height = new Unit() { UnitType = buttonElement.Height.UnitType, Value = buttonElement.Height.Value };
            button.MeasuredControl.Visibility = Visibility.Visible;
            button.MeasuredControl.VerticalAlignment = VerticalAlignment.Center;
            button.MeasuredControl.VerticalContentAlignment = buttonElement.VerticalTextAlignment;
            button.MeasuredControl.HorizontalContentAlignment = buttonElement.HorizontalTextAlignment;
            button.MeasuredControl.ControlKind = ControlKind.Button;
            button.MeasuredControl.HorizontalAlignment = HorizontalAlignment.Left;

            // A null text margin leaves the measured control's default in place. Otherwise all
            // four sides are copied one by one.
            if (buttonElement.TextMargin != null)
            {
                button.MeasuredControl.TextMargin = new Runtime.DataContract.Layout.Types.Thickness
                {
                    Bottom = buttonElement.TextMargin.Bottom,
                    Top = buttonElement.TextMargin.Top,
                    Left = buttonElement.TextMargin.Left,
                    Right = buttonElement.TextMargin.Right
                };
            }

            button.MeasuredControl.ColSpan = 1;
            button.MeasuredControl.RowSpan = 1;
            // The colour is copied even when null, and GetBackgroundDrawable only strokes when it
            // is not null. The scalar border width is spread over all four sides, and the drawable
            // code later reads only the Left side. For example, a width of 2 at density 2 gives a
            // 4 px stroke.
            button.MeasuredControl.BorderColor = buttonElement.BorderColor;
            button.MeasuredControl.BorderWidth = new Runtime.DataContract.Layout.Types.Thickness
            {
                Bottom = buttonElement.BorderWidth,
                Left = buttonElement.BorderWidth,
                Right = buttonElement.BorderWidth,
                Top = buttonElement.BorderWidth
            };

            // Without a corner radius the measured control keeps none, and the background drawable
            // then gets no rounded corners.
            if (buttonElement.CornerRadius != null)
            {
                button.MeasuredControl.CornerRadius = new Runtime.DataContract.Layout.Types.CornerRadius
                {
                    BottomLeft = buttonElement.CornerRadius.BottomLeft,
                    BottomRight = buttonElement.CornerRadius.BottomRight,
                    TopLeft = buttonElement.CornerRadius.TopLeft,
                    TopRight = buttonElement.CornerRadius.TopRight
                };
            }

            // The border and corner fields are set before this point. All of them, like the
            // placement, must be in place before the drawable is built further down.
            FillProperties(button.MeasuredControl, colIndex, rowIndex);

            // The brush is stored on the measured control so that later border width or colour
            // updates can rebuild the drawable from it.
            button.MeasuredControl.Background = buttonElement.GetBackground();

            button.MeasuredControl.Text = buttonElement.GetText();

            // Border width, colour and corner radius must already be on the measured control,
            // because this call reads them. With two arguments, C# prefers the overload that needs
            // no defaulted parameters, so this call resolves to the first GetBackgroundDrawable
            // taking an IMeasuredControl.
            var drawable = GetBackgroundDrawable(buttonElement.GetBackground(), button.MeasuredControl);
            button.Background = drawable;
            return button;
        }

        /// <summary>
        /// Create a Hyperlink control, part of RichText
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="verticalTextAlignment"></param>
        /// <param name="horizontalTextAlignment"></param>
        /// <param name="isLeftToRight"></param>
        /// <param name="hyperlinkElement"></param>
        /// <returns></returns>
        public static Blaise.Layout.ControlsAndroid.BlaiseHyperLink CreateRichTextTableHyperlink(int colIndex,
                                                                                                 int rowIndex,
                                                                                                 VerticalAlignment verticalTextAlignment,
                                                                                                 HorizontalAlignment horizontalTextAlignment,
                                                                                                 bool isLeftToRight,
                                                                                                 IHyperlinkElement hyperlinkElement)
        {
            // The handler is created empty and receives its actions once they are chosen below.
            var actionsEventHandler = new ActionsEventHandler();
            ActionCollection actions = null;

            // A URI on the hyperlink takes precedence over any click actions defined on it.
            if (!string.IsNullOrEmpty(hyperlinkElement.Uri))
            {
                // A URI produces a collection holding a single go-to-URI action with that address.
                var goToUriAction = new GotoUriAction();
                goToUriAction.Uri.Value = hyperlinkElement.Uri;
                actions = new ActionCollection();
                actions.Add(goToUriAction);
            }
            else
            {
                // Without a URI, the click actions defined on the element are used, as
                // ControlFactory produces them.
                actions = ControlFactory.GetActions(hyperlinkElement);
            }

            actionsEventHandler.Actions = actions;
            // As with the button, the handler goes into the view's constructor, so the action list
            // must be complete first.
            var hyperlink = new Blaise.Layout.ControlsAndroid.BlaiseHyperLink(Helper.Context, actionsEventHandler, null);
            hyperlink.MeasuredControl.Width = new Unit() { UnitType = UnitType.Auto };
            hyperlink.MeasuredControl.Height = new Unit() { UnitType = UnitType.Auto };
            hyperlink.MeasuredControl.Visibility = Visibility.Visible;
            hyperlink.MeasuredControl.VerticalAlignment = VerticalAlignment.Center;
            hyperlink.MeasuredControl.ControlKind = ControlKind.HyperLink;
            hyperlink.MeasuredControl.HorizontalAlignment = HorizontalAlignment.Left;
            hyperlink.MeasuredControl.VerticalContentAlignment = verticalTextAlignment;
            hyperlink.MeasuredControl.HorizontalContentAlignment = horizontalTextAlignment;
            hyperlink.MeasuredControl.ColSpan = 1;
            hyperlink.MeasuredControl.RowSpan = 1;

            FillProperties(hyperlink.MeasuredControl, colIndex, rowIndex);

            // The brush is stored for later property updates, the same way the button keeps its
            // brush.
            hyperlink.MeasuredControl.Background = hyperlinkElement.GetBackground();

            // This factory sets no border or corner fields, so the drawable gets a stroke or radii
            // only if the measured control already carried them.
            var drawable = GetBackgroundDrawable(hyperlinkElement.GetBackground(), hyperlink.MeasuredControl);
            hyperlink.Background = drawable;

            // This step runs after the background is set. It changes gravity and text direction
            // but not the colour, which is set next.
            SetTextAlignment(hyperlink.MeasuredControl, verticalTextAlignment, horizontalTextAlignment, isLeftToRight);

            // Hyperlink text is always drawn blue, whatever the font colour.
            hyperlink.SetTextColor(Color.Blue);

            return hyperlink;
        }

        /// <summary>
        /// Create an Ellipse Control for RichText
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="isLeftToRight"></param>
        /// <param name="ellipseElement">Element with stroke and background information</param>
        /// <returns></returns>
        public static BlaiseEllipse CreateRichTextTableEllipse(int colIndex, int rowIndex, bool isLeftToRight, IEllipseElement ellipseElement)
        {
            // Builds an auto-sized ellipse shape cell. The stroke colour is converted to an
            // Android colour, while stroke style and width are passed through unchanged for the
            // control to draw with.
            var ellipseControl = new Blaise.Layout.ControlsAndroid.BlaiseEllipse(Helper.Context, null);
            ellipseControl.MeasuredControl.Width = new Unit() { UnitType = UnitType.Auto };
            ellipseControl.MeasuredControl.Height = new Unit() { UnitType = UnitType.Auto };
            ellipseControl.MeasuredControl.Visibility = Visibility.Visible;
            ellipseControl.MeasuredControl.VerticalAlignment = VerticalAlignment.Center;
            ellipseControl.MeasuredControl.ControlKind = ControlKind.Ellipse;
            ellipseControl.MeasuredControl.HorizontalAlignment = HorizontalAlignment.Left;
            ellipseControl.MeasuredControl.ColSpan = 1;
            ellipseControl.MeasuredControl.RowSpan = 1;
            ellipseControl.StrokeColor = ConvertColor(ellipseElement.StrokeColor);
            ellipseControl.StrokeStyle = ellipseElement.StrokeStyle;
            ellipseControl.StrokeWidth = ellipseElement.StrokeWidth;

            FillProperties(ellipseControl.MeasuredControl, colIndex, rowIndex);

            ellipseControl.MeasuredControl.Background = ellipseElement.GetBackground();

            // No border or corner fields have been set on this measured control, so the drawable
            // is the plain brush conversion unless those fields already held values.
            var drawable = GetBackgroundDrawable(ellipseElement.GetBackground(), ellipseControl.MeasuredControl);
            // SetBackgroundDrawable installs the drawable as the view's background, with the same
            // effect as assigning Background in the other factories.
            ellipseControl.SetBackgroundDrawable(drawable);

            return ellipseControl;
        }

        /// <summary>
        /// Follows the ellipse factory step for step; only the view class differs.
        /// </summary>
        public static BlaiseRect CreateRichTextTableRectangle(int colIndex, int rowIndex, bool isLeftToRight, IRectangleElement rectangleElement)
        {
            var rectangleControl = new Blaise.Layout.ControlsAndroid.BlaiseRect(Helper.Context, null);
            rectangleControl.MeasuredControl.Width = new Unit() { UnitType = UnitType.Auto };
            rectangleControl.MeasuredControl.Height = new Unit() { UnitType = UnitType.Auto };
            rectangleControl.MeasuredControl.Visibility = Visibility.Visible;
            rectangleControl.MeasuredControl.VerticalAlignment = VerticalAlignment.Center;
            // Rectangles are tagged with the Ellipse control kind.
            rectangleControl.MeasuredControl.ControlKind = ControlKind.Ellipse;
            rectangleControl.MeasuredControl.HorizontalAlignment = HorizontalAlignment.Left;
            rectangleControl.MeasuredControl.ColSpan = 1;
            rectangleControl.MeasuredControl.RowSpan = 1;
            rectangleControl.StrokeColor = ConvertColor(rectangleElement.StrokeColor);
            rectangleControl.StrokeStyle = rectangleElement.StrokeStyle;
            rectangleControl.StrokeWidth = rectangleElement.StrokeWidth;

            FillProperties(rectangleControl.MeasuredControl, colIndex, rowIndex);

            rectangleControl.MeasuredControl.Background = rectangleElement.GetBackground();

            var drawable = GetBackgroundDrawable(rectangleElement.GetBackground(), rectangleControl.MeasuredControl);
            rectangleControl.SetBackgroundDrawable(drawable);

            return rectangleControl;
        }

        /// <summary>
        /// Builds a line cell with the same auto size, alignment and stroke settings as the shapes.
        /// The line element supplies no background brush, so no drawable is created, and its
        /// control kind is Ellipse as well.
        /// </summary>
        public static BlaiseLine CreateRichTextTableLine(int colIndex, int rowIndex, bool isLeftToRight, ILineElement lineElement)
        {
            var lineControl = new Blaise.Layout.ControlsAndroid.BlaiseLine(Helper.Context, null);
            lineControl.MeasuredControl.Width = new Unit() { UnitType = UnitType.Auto };
            lineControl.MeasuredControl.Height = new Unit() { UnitType = UnitType.Auto };
            lineControl.MeasuredControl.Visibility = Visibility.Visible;
            lineControl.MeasuredControl.VerticalAlignment = VerticalAlignment.Center;
            lineControl.MeasuredControl.ControlKind = ControlKind.Ellipse;
            lineControl.MeasuredControl.HorizontalAlignment = HorizontalAlignment.Left;
            lineControl.MeasuredControl.ColSpan = 1;
            lineControl.MeasuredControl.RowSpan = 1;
            lineControl.StrokeColor = ConvertColor(lineElement.StrokeColor);
            lineControl.StrokeStyle = lineElement.StrokeStyle;
            lineControl.StrokeWidth = lineElement.StrokeWidth;

            FillProperties(lineControl.MeasuredControl, colIndex, rowIndex);

            return lineControl;
        }

        /// <summary>
        /// Turns a button element's click definition into runtime actions. The element is read
        /// through IHasGetOnClick, and the click object yields IAction data contracts. Each
        /// contract is passed to ActionDataContractConvert in turn, so the result keeps the defined
        /// order.
        /// </summary>
        public static ActionCollection GetActions(IButtonElement buttonElement)
        {
            ActionCollection actions = new ActionCollection();

            // A null element or one without click actions gives an empty collection, never null.
            // Actions that cannot be converted are skipped.
            if (buttonElement != null)
            {
                IEnumerable<IAction> clientActions = null;

                IHasGetOnClick hasOnClick = buttonElement as IHasGetOnClick;

                if (hasOnClick != null)
                {
                    IHasGetActions hasActions = hasOnClick.GetOnClick();

                    if (hasActions != null)
                    {
                        clientActions = hasActions.GetActions();
                    }
                }

                if (clientActions != null)
                {
                    foreach (IAction clientAction in clientActions)
                    {
                        // A contract that converts to null is dropped and the rest are kept, so
                        // the collection can be shorter than the defined list.
                        var action = ActionDataContractConvert.Convert(clientAction);
                        if (action != null)
                        {
                            actions.Add(action);
                        }
                    }
                }
            }

            return actions;
        }

        /// <summary>
        /// Dispatches on the concrete paragraph version. The newest checks come first, which
        /// matters if the versions inherit from one another; an unknown version gives null.
        /// </summary>
        public static IHasMeasuredControl GetRichTextControl(IParagraph p, FontInfo fontInfo,
            VerticalAlignment verticalTextAlignment, HorizontalAlignment horizontalTextAlignment, int colIndex, int rowIndex, RenderState state, bool isLeftToRight)
        {
            // Every version-specific builder receives the same arguments unchanged, and the one
            // chosen alone decides the control type returned.
            IHasMeasuredControl control = null;
            if (p is Paragraph201606)
            {
                control = GetRichTextControl201606(p, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
            }
            else if (p is Paragraph201603)
            {
                control = GetRichTextControl201603(p, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
            }
            else if (p is Paragraph201511)
            {
                control = GetRichTextControl201511(p, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
            }
            else if (p is Paragraph8)
            {
                control = GetRichTextControl8(p, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
            }

            return control;
        }

        /// <summary>
        /// Creates an Android Drawable for the given Brush(Gradient, Image or SolidColor)
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="bmp"></param>
        /// <param name="mediaCache">Media elements used for image brushes</param>
        /// <returns></returns>
        public static Android.Graphics.Drawables.Drawable CreateDrawable(IBrush brush, Bitmap bmp, MediaElementDictionary mediaCache = null)
        {
            // Solid and gradient brushes are converted directly. An image brush is decoded from
            // the media cache when one is given; without a cache the supplied bitmap is used,
            // which may be null. Any other case returns null.
            switch (brush.BrushType)
            {
                // A solid brush becomes a GradientDrawable and a linear gradient becomes a
                // PaintDrawable with a shader, as the two converters below build them. The brush
                // must not be null, since its type is read first.
                case BrushType.Solid:
                    return ConvertSolidColor(brush as ISolidColorBrush);
                case BrushType.LinearGradient:
                    return ConvertGradient(brush as ILinearGradientBrush);
                case BrushType.Image:
                    {
                        if (mediaCache != null)
                        {
                            // An image brush names its picture by id. Contains checks both the id
                            // and the medium type, so a cached medium with that id but another
                            // type is not decoded and the method returns null.
                            string id = (brush as IImageBrush).Id;
                            if (mediaCache.Contains(id, MediumType.Image))
                            {
                                Medium mediaElement = mediaCache[id];
                                if (mediaElement != null)
                                {
                                    // The whole byte array is decoded, and GetLength(0) is its
                                    // length. BitmapFactory returns null for bytes it cannot
                                    // decode, and the drawable is then built around that null
                                    // bitmap.
                                    return new BitmapDrawable(BitmapFactory.DecodeByteArray(mediaElement.Data, 0, mediaElement.Data.GetLength(0)));
                                }
                            }
                        }
                        else
                        {
                            return new BitmapDrawable(bmp);
                        }
                        // Reached when the cache lacks the id or holds a null entry. Control then
                        // falls to the final return, which gives null.
                        break;
                    }
            }

            return null;
        }

        /// <summary>
        /// Builds the background with the border stroke and corner radii taken from the measured
        /// control. Widths and radii are scaled by display density; for example a radius of 4 at
        /// density 2 becomes 8 px. Only gradient drawables, which are produced for solid colours,
        /// get the stroke and radii.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetBackgroundDrawable(IBrush brush,
                                                                                IMeasuredControl measuredControl)
        {
            // No media cache is passed, so an image brush takes the bitmap branch of
            // CreateDrawable with the null bitmap given here. The brush itself must not be null.
            Drawable drawable = CreateDrawable(brush, null);

            if (drawable != null && measuredControl != null)
            {
                // The width stays 0 when no border width is set, so a border colour alone yields a
                // zero-width stroke. Convert.ToInt32 rounds halves to even. A Left width of 1 at
                // density 2.625 gives 2.625 and a 3 px stroke, while a width of 3 at density 1.5
                // gives 4.5, which rounds to 4.
                int borderWidth = 0;

                if (measuredControl.BorderWidth != null)
                {
                    // Only the left side of the thickness is used; uniform borders are assumed.
                    borderWidth = Convert.ToInt32(measuredControl.BorderWidth.Left * Helper.DisplayMetrics.Density);
                }

                // Only ConvertSolidColor yields a GradientDrawable. Gradient brushes arrive as a
                // PaintDrawable and image brushes as a BitmapDrawable, and both are returned
                // without a stroke or rounded corners.
                if (drawable is GradientDrawable)
                {
                    if (measuredControl.BorderColor != null)
                    {
                        (drawable as GradientDrawable).SetStroke(borderWidth,
                            ConvertColor(measuredControl.BorderColor));
                    }

                    if (measuredControl.CornerRadius != null)
                    {
                        // The shape is set to a rectangle before the radii are written, so the
                        // per-corner radii apply to a rectangle outline.
                        var cornerRadius = measuredControl.CornerRadius;
                        (drawable as GradientDrawable).SetShape(ShapeType.Rectangle);
                        // SetCornerRadii takes four x,y pairs in the order top-left, top-right,
                        // bottom-right, bottom-left, so each radius is written twice.
                        var x = new[]
                        {
                            (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                            (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                            (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density)
                        };
                        (drawable as GradientDrawable).SetCornerRadii(x);
                    }
                }
            }

            return drawable;
        }

        /// <summary>
        /// The same as the overload above, but a non-null newBorderWidth or newBorderColor takes
        /// the place of the stored value. A border is only drawn when the control already defines
        /// one.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetBackgroundDrawable(IBrush brush,
                                                                                IMeasuredControl measuredControl,
                                                                                Thickness newBorderWidth = null, Runtime.DataContract.Layout.Types.Color newBorderColor = null)
        {
            Drawable drawable = CreateDrawable(brush, null);

            if (drawable != null && measuredControl != null)
            {
                int borderWidth = 0;

                if (measuredControl.BorderWidth != null)
                {
                    // The override is only consulted inside this branch, so a control with no
                    // stored border width keeps width 0 even when newBorderWidth is given. For
                    // example, a stored Left of 2 with an override Left of 4 at density 2 gives an
                    // 8 px stroke.
                    Thickness thickness = measuredControl.BorderWidth;
                    if (newBorderWidth != null)
                    {
                        borderWidth = Convert.ToInt32(newBorderWidth.Left * Helper.DisplayMetrics.Density);
                    }
                    else
                    {
                        borderWidth = Convert.ToInt32(thickness.Left * Helper.DisplayMetrics.Density);
                    }
                }

                if (drawable is GradientDrawable)
                {
                    if (measuredControl.BorderColor != null)
                    {
                        // A new colour replaces the stored one for this stroke only. The measured
                        // control's BorderColor is not changed by this method.
                        if (newBorderColor != null)
                        {
                            (drawable as GradientDrawable).SetStroke(borderWidth,
                                                                     ConvertColor(
                                                                         newBorderColor));
                        }
                        else
                        {
                            (drawable as GradientDrawable).SetStroke(borderWidth,
                                                                     ConvertColor(measuredControl.BorderColor));
                        }
                    }

                    // Corners always come from the measured control, since this overload has no
                    // override for them.
                    if (measuredControl.CornerRadius != null)
                    {
                        var cornerRadius = measuredControl.CornerRadius;
                        (drawable as GradientDrawable).SetShape(ShapeType.Rectangle);
                        var x = new[]
                        {
                            (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                            (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                            (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density),
                            (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density)
                        };
                        (drawable as GradientDrawable).SetCornerRadii(x);
                    }
                }
            }

            return drawable;
        }

        /// <summary>
        /// Reads border and corner data from the control's optional interfaces. The "Defined"
        /// variants win over the plain ones, and an override is used only when the control defines
        /// that value itself.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetBackgroundDrawable(IBrush brush,
                                                                                IBaseControl baseControl,
                                                                                Thickness newBorderWidth = null, Runtime.DataContract.Layout.Types.Color newBorderColor = null)
        {
            Drawable drawable = CreateDrawable(brush, null);

            if (drawable != null && baseControl != null)
            {
                int borderWidth = 0;

                // The three width interfaces are tried in order, and the first one the control
                // implements decides. A control implementing IHasBorderWidthDefined whose
                // BorderWidthDefined returns false gets width 0, even if it also has a plain
                // border width.
                if (baseControl is IHasBorderWidthDefined)
                {
                    Thickness thickness;
                    if ((baseControl as IHasBorderWidthDefined).BorderWidthDefined(out thickness))
                    {
                        if (newBorderWidth != null)
                        {
                            borderWidth = Convert.ToInt32(newBorderWidth.Left * Helper.DisplayMetrics.Density);
                        }
                        else
                        {
                            borderWidth = Convert.ToInt32(thickness.Left * Helper.DisplayMetrics.Density);
                        }
                    }
                }
                else if (baseControl is IHasBorderWidth2)
                {
                    var thickness = (baseControl as IHasBorderWidth2).BorderWidth;
                    if (thickness != null)
                    {
                        borderWidth = Convert.ToInt32(thickness.Left * Helper.DisplayMetrics.Density);
                    }
                }
                else if (baseControl is IHasBorderWidth)
                {
                    // The scalar border width is in layout units and is scaled to pixels.
                    borderWidth = Convert.ToInt32((baseControl as IHasBorderWidth).BorderWidth * Helper.DisplayMetrics.Density);
                }

                if (drawable is GradientDrawable)
                {
                    // Colour follows the same first-match order. The newBorderColor override is
                    // honoured only on the IHasBorderColorDefined path; the plain IHasBorderColor
                    // path always uses the control's own colour.
                    if (baseControl is IHasBorderColorDefined)
                    {
                        Runtime.DataContract.Layout.Types.Color color;
                        if ((baseControl as IHasBorderColorDefined).BorderColorDefined(out color))
                        {
                            if (newBorderColor != null)
                            {
                                (drawable as GradientDrawable).SetStroke(borderWidth,
                                                                         ConvertColor(newBorderColor));
                            }
                            else
                            {
                                (drawable as GradientDrawable).SetStroke(borderWidth,
                                                                         ConvertColor(color));
                            }
                        }
                    }
                    else if (baseControl is IHasBorderColor)
                    {
                        if ((baseControl as IHasBorderColor).BorderColor != null)
                        {
                            (drawable as GradientDrawable).SetStroke(borderWidth,
                                ConvertColor((baseControl as IHasBorderColor).BorderColor));
                        }
                    }

                    if (baseControl is IHasCornerRadiusDefined)
                    {
                        // This instance is overwritten by the out argument in any case. It is not
                        // a fallback when CornerRadiusDefined returns false, because the corners
                        // are then skipped entirely.
                        var cornerRadius = new CornerRadius();
                        if ((baseControl as IHasCornerRadiusDefined).CornerRadiusDefined(out cornerRadius))
                        {
                            (drawable as GradientDrawable).SetShape(ShapeType.Rectangle);
                            var x = new[]
                            {
                                (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                                (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                                (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density)
                            };
                            (drawable as GradientDrawable).SetCornerRadii(x);
                        }
                    }
                    else if (baseControl is IHasCornerRadius)
                    {
                        if ((baseControl as IHasCornerRadius).CornerRadius != null)
                        {
                            // Uses the same corner array layout as the defined branch: two equal
                            // values per corner, each scaled by density.
                            var cornerRadius = (baseControl as IHasCornerRadius).CornerRadius;

                            (drawable as GradientDrawable).SetShape(ShapeType.Rectangle);
                            var x = new[]
                            {
                                (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                                (cornerRadius.TopLeft*Helper.DisplayMetrics.Density),
                                (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.TopRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomRight*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density),
                                (cornerRadius.BottomLeft*Helper.DisplayMetrics.Density)
                            };
                            (drawable as GradientDrawable).SetCornerRadii(x);
                        }
                    }
                }
            }

            return drawable;
        }

        /// <summary>
        /// Unlike GetBackgroundDrawable, the border width is not density scaled, and a single
        /// uniform corner radius, taken from the top-left value, is applied.
        /// </summary>
        public static void SetBorderAndCornerRadius(IBaseControl baseControl, ref Drawable drawable)
        {
            // A null drawable is left alone. The drawable is passed by ref, but only its state is
            // changed, so the caller's variable keeps the same object.
            if (drawable != null)
            {
                int borderWidth = 0;
                float cornerRadius = 0;

                // Only the plain width interfaces are consulted here, not the Defined variants.
                // The chosen thickness's Left side is used as raw pixels, so 2 stays a 2 px stroke
                // at any density.
                if (baseControl is IHasBorderWidth2)
                {
                    var thickness = (baseControl as IHasBorderWidth2).BorderWidth;
                    if (thickness != null)
                    {
                        borderWidth = thickness.Left;
                    }
                }
                else if (baseControl is IHasBorderWidth)
                {
                    borderWidth = (baseControl as IHasBorderWidth).BorderWidth;
                }

                if (drawable is GradientDrawable)
                {
                    // The stroke colour comes from the plain IHasBorderColor only. With no colour
                    // nothing is stroked, even when a width is set.
                    if (baseControl is IHasBorderColor && (baseControl as IHasBorderColor).BorderColor != null)
                    {
                        (drawable as GradientDrawable).SetStroke(borderWidth,
                            ConvertColor((baseControl as IHasBorderColor).BorderColor));
                    }
                    if (baseControl is IHasCornerRadius && (baseControl as IHasCornerRadius).CornerRadius != null)
                    {
                        // For example, a top-left radius of 5 at density 2 gives 10 px on every
                        // corner.
                        cornerRadius =
                            Convert.ToSingle((baseControl as IHasCornerRadius).CornerRadius.TopLeft *
                                             Helper.DisplayMetrics.Density);
                        (drawable as GradientDrawable).SetCornerRadius(cornerRadius);
                    }
                }
            }
        }

        public static void SetTextAlignment(IMeasuredControl target, VerticalAlignment verticalTextAlignment,
                                            HorizontalAlignment horizontalTextAlignment, bool isLeftToRight)
        {
            // EditText always gets vertical centring. Other text views get horizontal gravity
            // only, so vertical alignment arguments are not applied.
            GravityFlags grav = 0;
            // EditText derives from TextView, so an edit box gets this vertical flag and then the
            // horizontal one below.
            if (target.View is EditText)
            {
                grav |= GravityFlags.CenterVertical;
            }

            // A view that is not a TextView is left untouched, and the method then does nothing at
            // all.
            if (target.View is TextView)
            {
                var noPadding = target.View as TextView;
                // From API 17 the text direction is set explicitly, so Left and Right are kept
                // literal. Below that, Left and Right are swapped for right-to-left text.
                if ((int)Build.VERSION.SdkInt >= 17)
                {
                    // The TextDirection property exists from API 17 on, which is why the version
                    // check guards this branch.
                    noPadding.TextDirection = isLeftToRight
                                                  ? Android.Views.TextDirection.Ltr
                                                  : Android.Views.TextDirection.Rtl;
                    // On this path, values other than these three add no horizontal flag, whereas
                    // the older path below treats them like Left.
                    switch (horizontalTextAlignment)
                    {
                        case HorizontalAlignment.Center:
                            grav |= GravityFlags.CenterHorizontal;
                            break;
                        case HorizontalAlignment.Right:
                            grav |= GravityFlags.Right;
                            break;
                        case HorizontalAlignment.Left:
                            grav |= GravityFlags.Left;
                            break;
                    }
                }
                else
                {
                    switch (horizontalTextAlignment)
                    {
                        case HorizontalAlignment.Center:
                            grav |= GravityFlags.CenterHorizontal;
                            break;
                        case HorizontalAlignment.Right:
                            // The compound assignment inside each branch already updates grav, and
                            // assigning the result back gives the same value. For example, Right
                            // with right-to-left text on an older device becomes Left.
                            grav = isLeftToRight ? grav |= GravityFlags.Right : grav |= GravityFlags.Left;
                            break;
                        default:
                            grav = isLeftToRight ? grav |= GravityFlags.Left : grav |= GravityFlags.Right;
                            break;
                    }
                }

                // The view's gravity is replaced as a whole, so flags set on it earlier are not
                // kept.
                noPadding.Gravity = grav;
            }
        }

        /// <summary>
        /// Fills an Android view from a data-contract control in a fixed order: background,
        /// horizontal text alignment, typeface and rich text, then visibility. The brush comes from
        /// the target, while border and corner data come from baseControl. Text alignment falls
        /// back to Left when no interface supplies one.
        /// </summary>
        public static void CopyProperties(IBaseControl baseControl, IMeasuredControl target, bool isLeftToRight)
        {
            // The target must implement IHasGetBackground, or this cast throws.
            var brush = target.GetBackground();
            (target.View as Android.Views.View).Background = GetBackgroundDrawable(brush, baseControl);
            HorizontalAlignment textAlignment = HorizontalAlignment.Left;
            // The interfaces are tested in order and the first match decides. The property form on
            // IHasHorizontalTextAlignment is taken as is, while ITextControl's nullable getter
            // only replaces Left when it has a value.
            if (baseControl is IHasHorizontalTextAlignment)
            {
                textAlignment = (baseControl as IHasHorizontalTextAlignment).HorizontalTextAlignment;
            }
            else if (baseControl is ITextControl)
            {
                if ((baseControl as ITextControl).GetHorizontalTextAlignment().HasValue)
                {
                    textAlignment = (baseControl as ITextControl).GetHorizontalTextAlignment().Value;
                }
            }
            else if (baseControl is IErrorTextControl)
            {
                IHasHorizontalTextAlignment hasHorizontalTextAlignment = baseControl as IHasHorizontalTextAlignment;
                if (hasHorizontalTextAlignment != null)
                {
                    if (hasHorizontalTextAlignment.GetHorizontalTextAlignment().HasValue)
                    {
                        textAlignment = hasHorizontalTextAlignment.GetHorizontalTextAlignment().Value;
                    }
                }
            }
            else if (baseControl is IHasHorizontalTextAlignment)
            {
                var temp = baseControl as IHasHorizontalTextAlignment;
                if (temp.GetHorizontalTextAlignment().HasValue)
                {
                    textAlignment = temp.GetHorizontalTextAlignment().Value;
                }
            }
            // Vertical alignment is passed as Center, but SetTextAlignment does not apply vertical
            // alignment to text views that are not edit boxes.
            SetTextAlignment(target, VerticalAlignment.Center, textAlignment, isLeftToRight);

            if (target.View is TextView)
            {
                var targetTextView = target.View as TextView;
                // A control without text leaves the view's current text and typeface untouched.
                var text = ControlFactory.GetText(baseControl);
                if (text != null)
                {
                    var textFont = baseControl as IHasFont;
                    FontInfo fontInfo = null;
                    if (textFont != null)
                    {
                        // With a font, the typeface comes from that font, and AddRichText uses the
                        // font as the base for run overrides. Without one, the typeface comes from
                        // the run fonts of the first paragraph.
                        fontInfo = textFont.Font;
                        SetTypeface(targetTextView, text, fontInfo);
                        // Spans are applied after the typeface, so per-run formatting sits on top
                        // of the base font.
                        AddRichText(targetTextView, text, fontInfo);
                    }
                    else
                    {
                        SetTypeface(targetTextView, text);
                        AddRichText(targetTextView, text);
                    }
                }
            }

            // Collapsed maps to Gone, which frees the space; Hidden maps to Invisible, which keeps
            // it.
            switch (target.Visibility)
            {
                // A visibility value outside these three leaves the view's visibility as it was.
                case Visibility.Collapsed:
                    (target.View as Android.Views.View).Visibility = Android.Views.ViewStates.Gone;
                    break;
                case Visibility.Visible:
                    (target.View as Android.Views.View).Visibility = Android.Views.ViewStates.Visible;
                    break;
                case Visibility.Hidden:
                    (target.View as Android.Views.View).Visibility = Android.Views.ViewStates.Invisible;
                    break;
            }
        }

        /// <summary>
        /// Gets an Android Drawable based on the Background of a control
        /// </summary>
        /// <param name="baseControl"></param>
        /// <returns>Android Drawable</returns>
        public static Android.Graphics.Drawables.Drawable GetBackgroundDrawable(IBaseControl baseControl)
        {
            // Returns null when the control defines no background. Otherwise border and corner
            // data come from the control's interfaces, with no overrides.
            IBrush brush = null;
            Drawable drawable = null;
            if (baseControl.BackgroundDefined(out brush))
            {
                drawable = GetBackgroundDrawable(brush, baseControl);
            }
            return drawable;
        }

        /// <summary>
        /// Copies a defined margin onto linear layout parameters in raw units, without density
        /// scaling. A null parameter object returns null. An undefined margin leaves the existing
        /// margins in place and returns the same object. baseControl must not be null.
        /// </summary>
        public static LinearLayout.LayoutParams SetMargins(LinearLayout.LayoutParams layoutParms,
                                                           IBaseControl baseControl)
        {
            if (layoutParms == null)
                return null;
            Thickness thickness = null;
            if (baseControl.MarginDefined(out thickness))
            {
                layoutParms.BottomMargin = thickness.Bottom;
                layoutParms.TopMargin = thickness.Top;
                layoutParms.LeftMargin = thickness.Left;
                layoutParms.RightMargin = thickness.Right;
            }

            return layoutParms;
        }

        /// <summary>
        /// Does the same as the linear layout version, for table row parameters.
        /// </summary>
        public static TableRow.LayoutParams SetMargins(TableRow.LayoutParams layoutParms, IBaseControl baseControl)
        {
            if (layoutParms == null)
                return null;
            Thickness thickness = null;
            if (baseControl.MarginDefined(out thickness))
            {
                layoutParms.BottomMargin = thickness.Bottom;
                layoutParms.TopMargin = thickness.Top;
                layoutParms.LeftMargin = thickness.Left;
                layoutParms.RightMargin = thickness.Right;
            }

            return layoutParms;
        }

        /// <summary>
        /// Only solid, gradient and image brushes change the background; any other brush type
        /// leaves the view as it was. The brush must not be null.
        /// </summary>
        public static void SetBackground(View view, IBrush brush, MediaElementDictionary mediaElements = null)
        {
            switch (brush.BrushType)
            {
                case BrushType.Solid:
                    {
                        var solidColorBrush = brush as ISolidColorBrush;
                        // A fully transparent solid brush leaves the existing background
                        // untouched.
                        if (solidColorBrush.SolidColor.A == 0)
                            break;
                        // Any alpha above zero, even 1, replaces the background. The check looks
                        // only at alpha, not at the colour channels that IsTransparent also
                        // compares.
                        view.SetBackgroundDrawable(CreateDrawable(brush, null, mediaElements));
                        break;
                    }
                case BrushType.LinearGradient:
                case BrushType.Image:
                    // When a media dictionary is given, an image brush is decoded from it. Without
                    // one, CreateDrawable takes its bitmap branch with the null bitmap passed
                    // here.
                    view.SetBackgroundDrawable(CreateDrawable(brush, null, mediaElements));
                    break;
            }
        }

        /// <summary>
        /// A non-stateful background is wrapped so the button shows orange while pressed. The empty
        /// state set is added last because a StateListDrawable uses the first matching entry.
        /// </summary>
        public static void SetBackgroundStates(Button button, Drawable d)
        {
            // A null drawable and drawables that already track state are set directly, so passing
            // null removes the background.
            if (d != null && !d.IsStateful)
            {
                var states = new StateListDrawable();
                var colorDrawable = new ColorDrawable(Color.Orange);
                // The pressed entry is added first so that it wins while the button is pressed.
                // The pressed colour is a plain ColorDrawable with no stroke or corners.
                states.AddState(new[] { Android.Resource.Attribute.StatePressed }, colorDrawable);
                states.AddState(new int[] { }, d);
                button.SetBackgroundDrawable(states);
                return;
            }
            button.SetBackgroundDrawable(d);
        }

        /// <summary>
        /// Only axis-aligned gradients are mapped; a diagonal one falls back to LeftRight.
        /// </summary>
        private static Orientation GetGradientOrientation(double x0, double y0, double x1, double y1)
        {
            // For example, a start of (0, 0) and an end of (0, 1) share X with Y growing, which
            // gives BottomTop, while (1, 0) to (0, 0) share Y and give RightLeft. Identical points
            // share X and Y does not grow, so they give TopBottom.
            Orientation orientation = Orientation.LeftRight;
            if (x0 == x1)
            {
                if (y0 < y1)
                {
                    orientation = Orientation.BottomTop;

                }
                else
                {
                    orientation = Orientation.TopBottom;
                }
            }
            else if (y0 == y1)
            {
                if (x0 < x1)
                {
                    orientation = Orientation.LeftRight;
                }
                else
                {
                    orientation = Orientation.RightLeft;
                }
            }
            return orientation;
        }

        public static Android.Graphics.Drawables.Drawable ConvertSolidColor(ISolidColorBrush brush)
        {
            // A GradientDrawable, rather than a ColorDrawable, is what lets GetBackgroundDrawable
            // and SetBorderAndCornerRadius add a stroke and corner radii. Color.Argb takes alpha
            // first, unlike the Color constructor used elsewhere in this class, which takes it
            // last.
            var drawable = new GradientDrawable();
            drawable.SetColor(Color.Argb(brush.SolidColor.A, brush.SolidColor.R, brush.SolidColor.G, brush.SolidColor.B));
            return drawable;
        }

        public static bool IsTransparent(ISolidColorBrush brush)
        {
            // True only when all four channels are zero, so alpha 0 with red 255 counts as not
            // transparent.
            return brush.SolidColor.A == 0 &&
                brush.SolidColor.R == 0 &&
                brush.SolidColor.G == 0 &&
                brush.SolidColor.B == 0;
        }

        public static bool IsTransparent(IColor color)
        {
            // Applies the same all-channels-zero test to a plain colour value.
            return color.A == 0 &&
                color.R == 0 &&
                color.G == 0 &&
                color.B == 0;
        }


        /// <summary>
        /// Offsets are passed as the LinearGradient positions, which expect values from 0 to 1 in
        /// ascending order matching the colours.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable ConvertGradient(ILinearGradientBrush brush)
        {
            // Each stop's colour becomes an ARGB int for the shader, in stop order. Android's
            // LinearGradient needs at least two colours and one position per colour, and both
            // arrays here take the stop count.
            var colors = new int[brush.GradientStops.Count];
            for (int i = 0; i < brush.GradientStops.Count; i++)
            {
                colors[i] = (int)ConvertColor(brush.GradientStops[i].Color);
            }
            var positions = new float[brush.GradientStops.Count];
            for (int i = 0; i < brush.GradientStops.Count; i++)
            {
                positions[i] = Convert.ToSingle(brush.GradientStops[i].Offset);
            }

            // The drawable gets a shader factory rather than a fixed shader, so the gradient is
            // rebuilt to the drawable's size whenever its bounds change. The start and end points
            // only choose the direction, as Resize shows.
            var shader = new PaintDrawable();
            shader.Shape = new RectShape();

            var factory = new LinearGradientFactory(colors, positions, Convert.ToSingle(brush.StartPoint.X),
                                                          Convert.ToSingle(brush.StartPoint.Y), Convert.ToSingle(brush.EndPoint.X), Convert.ToSingle(brush.EndPoint.Y));

            shader.SetShaderFactory(factory);


            return shader;
        }

        /// <summary>
        /// Brush components are assumed to be 0–255 and are truncated to bytes.
        /// </summary>
        private static Color ConvertColor(IBrush brush)
        {
            // The brush must be a solid colour brush, since each channel is read through that
            // cast. Each value goes through double and float before the byte cast, which
            // truncates, so 200.9 would become 200.
            float r = (float)Convert.ToDouble((brush as ISolidColorBrush).SolidColor.R);
            float g = (float)Convert.ToDouble((brush as ISolidColorBrush).SolidColor.G);
            float b = (float)Convert.ToDouble((brush as ISolidColorBrush).SolidColor.B);
            float a = (float)Convert.ToDouble((brush as ISolidColorBrush).SolidColor.A);

            return new Android.Graphics.Color((byte)r, (byte)g, (byte)b, (byte)a);
        }

        /// <summary>
        /// As an extension method, this lets any IColor call ConvertColor directly, and each
        /// channel is passed to the constructor as given.
        /// </summary>
        public static Android.Graphics.Color ConvertColor(this IColor sourceColor)
        {
            // Android.Graphics.Color takes components in r, g, b, a order.
            return new Android.Graphics.Color(sourceColor.R, sourceColor.G, sourceColor.B, sourceColor.A);
        }

        /// <summary>
        /// Performs the same conversion for the layout format colour type, also usable as an
        /// extension.
        /// </summary>
        public static Android.Graphics.Color ConvertColor(this Runtime.DataContract.Common.LayoutFormatInfo.Color sourceColor)
        {
            return new Android.Graphics.Color(sourceColor.R, sourceColor.G, sourceColor.B, sourceColor.A);
        }

        /// <summary>
        /// Picks one colour channel for GetColorValue to read.
        /// </summary>
        public enum ColorValueEnum
        {
            Red,
            Green,
            Blue,
            Alpha
        }

        /// <summary>
        /// Supplies a LinearGradient shader sized to the drawable each time the drawable asks for
        /// one. It keeps references to the colour and stop arrays it is given, without copying
        /// them, and the stored start and end coordinates only decide direction.
        /// </summary>
        public class LinearGradientFactory : ShapeDrawable.ShaderFactory
        {
            private readonly int[] _colors;
            private readonly float[] _stops;
            private readonly float _x0, _y0, _x1, _y1;

            public LinearGradientFactory(
                int[] colors, float[] stops,
                float x0, float y0, float x1, float y1)
            {
                _colors = colors;
                _stops = stops;
                _x0 = x0;
                _y0 = y0;
                _x1 = x1;
                _y1 = y1;
            }

            /// <summary>
            /// The gradient runs vertically when the start and end X values are equal, and
            /// horizontally otherwise. Reversed directions are rotated 180° around the origin, and
            /// Repeat tiling refills the shape after that rotation.
            /// </summary>
            public override Shader Resize(int width, int height)
            {
                // angle stays -1, meaning no rotation, unless a reversed direction is found.
                LinearGradient gradient = null;
                int angle = -1;
                if (_x0 == _x1)
                {
                    // A vertical gradient spans the full height from the top edge; a 100 px tall
                    // drawable gets a gradient from y 0 to y 100.
                    gradient = new LinearGradient(0, 0, 0, height, _colors, _stops, Shader.TileMode.Repeat);
                    if (_y0 > _y1)
                    {
                        angle = 180;
                    }
                }
                else
                {
                    // For example, a start of (1, 0) and an end of (0, 0) differ in X, so the
                    // gradient runs across the full width and, because X decreases, is rotated by
                    // 180.
                    gradient = new LinearGradient(0, 0, width, 0, _colors, _stops, Shader.TileMode.Repeat);
                    if (_x0 > _x1)
                    {
                        angle = 180;
                    }
                }

                if (angle != -1)
                {
                    Matrix matrix = new Matrix();
                    matrix.SetRotate(angle);
                    gradient.SetLocalMatrix(matrix);
                }

                return gradient;
            }
        }

        /// <summary>
        /// Returns the channel as a float within the 0 to 255 range of the byte it reads. An
        /// undefined enum value returns 0.
        /// </summary>
        public static float GetColorValue(Color color, ColorValueEnum colorValue)
        {
            switch (colorValue)
            {
                case ColorValueEnum.Alpha:
                    return color.A;
                case ColorValueEnum.Blue:
                    return color.B;
                case ColorValueEnum.Green:
                    return color.G;
                case ColorValueEnum.Red:
                    return color.R;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Creates Spannable i.e. rich text version of given plain text, where plaintext is typically
        /// obtained by calling IRichText.GetText()
        /// </summary>
        /// <param name="textview">the targetControl</param>
        /// <param name="font">a FontInfo typically obtained by calling something like IHasFont.Font</param>
        /// <param name="richText">a Text obtained by calling something like IHasGetText.GetText()</param>
        public static void AddRichText(TextView textview, IRichText richText, FontInfo fontInfo = null)
        {
            // A null rich text leaves the view unchanged. Otherwise the whole text is rebuilt from
            // scratch, so the view's earlier text and spans are replaced when SetText runs at the
            // end.
            if (richText != null)
            {
                var bldr = new Android.Text.SpannableStringBuilder();
                IMediaControl mcontrol = null;

                // The media control receives the builder before anything is appended, so it holds
                // the same object that ends up as the view's text.
                if (textview is IMediaControl)
                {
                    mcontrol = textview as IMediaControl;
                    mcontrol.StringBuilder = bldr;
                }

                // len tracks the character offset in bldr where the next span starts; every Append
                // must be matched by the same increase in len or all later spans shift.
                int len = 0;
                // Elements that are not paragraphs are skipped. The separator test uses the list
                // index, so a paragraph following a skipped element at index 0 still gets a
                // leading newline.
                var paragraphs = richText.GetTextElements().ToList();
                int numParagraphs = paragraphs.Count;

                for (int curParagraph = 0; curParagraph < numParagraphs; curParagraph++)
                {
                    var paragraph = paragraphs[curParagraph] as IParagraph;
                    if (paragraph != null)
                    {
                        // Paragraphs after the first are separated by one newline, counted in len
                        // so span offsets stay aligned with the builder.
                        if (curParagraph > 0)
                        {
                            bldr.Append("\n");
                            len++;
                        }
                        var runs = paragraph.GetRuns().ToList();
                        int numRuns = runs.Count;

                        for (int curRun = 0; curRun < numRuns; curRun++)
                        {
                            IRun run = runs[curRun];
                            var runElements = run.GetElements().ToList();
                            int numElements = runElements.Count;

                            for (int curElement = 0; curElement < numElements; curElement++)
                            {
                                IRunElement element = runElements[curElement];

                                // Element kinds without a case below add nothing to the builder
                                // and leave len unchanged.
                                ElementKind201606 kind = ControlFactory.GetElementKind(element);



                                switch (kind)
                                {
                                    // A line break element adds nothing to the builder or to len.
                                    case ElementKind201606.LineBreak:
                                        break;
                                    case ElementKind201606.Text:
                                        string text = (element as ITextElement).Text;
                                        if (string.IsNullOrEmpty(text))
                                        {
                                            break;
                                        }

                                        // For example, with "Hi " already at offsets 0 to 3, a
                                        // bold run "there" is appended here. Its span covers 3 to
                                        // 8, and len then becomes 8.
                                        bldr.Append(text);

                                        // Run-level formatting overrides the base font; each span
                                        // covers exactly the text just appended, [len, len +
                                        // text.Length).
                                        var overrideFontInfo = ControlMeasurement.GetOverrideFontInfo(fontInfo, run);
                                        if (overrideFontInfo != null)
                                        {
                                            if (!string.IsNullOrEmpty(overrideFontInfo.GetFamily()))
                                            {
                                                // The typeface is built with style off, so bold and
                                                // italic come only from the separate style spans
                                                // below.
                                                var tf = ConvertTypeface(overrideFontInfo, false);
                                                bldr.SetSpan(new CustomTypefaceSpan(overrideFontInfo.GetFamily(), tf, null, null), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                            }
                                            if (overrideFontInfo.GetColor() != null)
                                            {
                                                bldr.SetSpan(new ForegroundColorSpan(ConvertColor(overrideFontInfo.GetColor())), len,
                                                             text.Length + len, SpanTypes.ExclusiveExclusive);
                                            }
                                            if (overrideFontInfo.GetBold().HasValue)
                                            {
                                                if (overrideFontInfo.GetBold().Value)
                                                {
                                                    bldr.SetSpan(new StyleSpan(TypefaceStyle.Bold), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                                }
                                            }
                                            if (overrideFontInfo.GetItalic().HasValue)
                                            {
                                                if (overrideFontInfo.GetItalic().Value)
                                                {
                                                    bldr.SetSpan(new StyleSpan(TypefaceStyle.Italic), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                                }
                                            }
                                            if (overrideFontInfo.GetUnderline().HasValue)
                                            {
                                                if (overrideFontInfo.GetUnderline().Value)
                                                {
                                                    bldr.SetSpan(new UnderlineSpan(), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                                }
                                            }
                                            if (overrideFontInfo.GetSize().HasValue)
                                            {
                                                // The size span uses dip units (second argument
                                                // true), so the override size is scaled by screen
                                                // density.
                                                bldr.SetSpan(new AbsoluteSizeSpan(overrideFontInfo.GetSize().Value, true),len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                            }
                                        }
                                        // len is advanced after all spans are set, so every span
                                        // uses the run's start offset.
                                        len += text.Length;
                                        break;

                                    case ElementKind201606.Image:
                                        {
                                            var imageElement = element as IImageElement;
                                            if (string.IsNullOrEmpty(imageElement.Source))
                                            {
                                                break;
                                            }

                                            // An image occupies one placeholder space in the text;
                                            // the media control records it by that character
                                            // offset so it can be drawn there later.
                                            bldr.Append(" ");

                                            if (textview is IMediaControl)
                                            {
                                                // mcontrol is non-null here, because this test
                                                // matches the one that assigned it.
                                                mcontrol.Media.Add(len,
                                                            new MediaElement()
                                                            {
                                                                Url = imageElement.Source,
                                                                Width = imageElement.Width,
                                                                Height = imageElement.Height
                                                            });
                                            }
                                            len++;
                                            (textview as IHasMeasuredControl).MeasuredControl.HasMedia = true;

                                            break;
                                        }

                                    case ElementKind201606.Button:
                                        {
                                            var elem = element as IButtonElement;
                                            // The start offset is captured before the nested call
                                            // so the brush span covers exactly the characters the
                                            // button text added.
                                            int pos = len;
                                            // Only the start offset has been captured so far, so
                                            // an element that is not a button adds nothing.
                                            if (elem == null)
                                                break;

                                            // The nested overload appends the button's text into
                                            // the same builder and advances len by reference.
                                            AddRichText(textview, bldr, ref len, elem.GetText(), true, fontInfo);

                                            // For example, with len at 5 and a caption "OK", the
                                            // nested call appends two characters and leaves len at
                                            // 7, so the brush span covers offsets 5 to 7.
                                            bldr.SetSpan(new BrushSpan(elem, fontInfo), pos, len, SpanTypes.ExclusiveExclusive);

                                            break;
                                        }

                                    case ElementKind201606.Hyperlink:
                                        {
                                            var hyperLink = element as IHyperlinkElement;
                                            // The link text must not be null, since its length
                                            // sets the span end. The span covers exactly the
                                            // appended text; "here" appended at offset 10 gives a
                                            // span from 10 to 14.
                                            bldr.Append(hyperLink.Text);
                                            bldr.SetSpan(new URLSpan(hyperLink.Uri), len, hyperLink.Text.Length + len, SpanTypes.ExclusiveExclusive);
                                            len += hyperLink.Text.Length;
                                            
                                            // Link spans only respond to taps when the view uses a
                                            // link movement method.
                                            textview.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }

                // Spannable buffer type keeps the spans editable after the text is set.
                textview.SetText(bldr, TextView.BufferType.Spannable);
            }
        }
        /// <summary>
        /// Shared walker for nested rich text, such as button captions. When appendText is false,
        /// only spans are applied, and len still advances as if the text had been appended, so the
        /// caller must have already placed matching characters at those offsets.
        /// </summary>
        private static void AddRichText(TextView textview, Android.Text.SpannableStringBuilder bldr, ref int len, IRichText richText, bool appendText, FontInfo fontInfo = null)
        {
            // Unlike the public overload, this one never calls SetText; the caller owns the
            // builder and sets the view's text.
            if (richText != null)
            {
                IMediaControl mcontrol = null;

                if (textview is IMediaControl)
                {
                    mcontrol = textview as IMediaControl;
                    // Assigning the same builder again keeps the media control pointing at it
                    // during nested calls.
                    mcontrol.StringBuilder = bldr;
                }

                var paragraphs = richText.GetTextElements().ToList();
                int numParagraphs = paragraphs.Count;

                for (int curParagraph = 0; curParagraph < numParagraphs; curParagraph++)
                {
                    var paragraph = paragraphs[curParagraph] as IParagraph;
                    if (paragraph != null)
                    {
                        if (curParagraph > 0)
                        {
                            if (appendText)
                            {
                                bldr.Append("\n");
                            }
                            // len moves even without appending so offsets match text the caller
                            // inserted.
                            len += 1;
                        }
                        var runs = paragraph.GetRuns().ToList();
                        int numRuns = runs.Count;

                        for (int curRun = 0; curRun < numRuns; curRun++)
                        {
                            IRun run = runs[curRun];
                            var runElements = run.GetElements().ToList();
                            int numElements = runElements.Count;

                            for (int curElement = 0; curElement < numElements; curElement++)
                            {
                                IRunElement element = runElements[curElement];

                                ElementKind201606 kind = ControlFactory.GetElementKind(element);

                                switch (kind)
                                {
                                    case ElementKind201606.LineBreak:
                                        break;
                                    case ElementKind201606.Text:
                                        string text = (element as ITextElement).Text;
                                        if (string.IsNullOrEmpty(text))
                                        {
                                            break;
                                        }
                                        // Spans are set at len whether or not the text was
                                        // appended at this level.
                                        if (appendText)
                                        {
                                            bldr.Append(text);
                                        }

                                        var overrideFontInfo = ControlMeasurement.GetOverrideFontInfo(fontInfo, run);
                                        if (overrideFontInfo != null)
                                        {
                                            if (!string.IsNullOrEmpty(overrideFontInfo.GetFamily()))
                                            {
                                                var tf = ConvertTypeface(overrideFontInfo, false);
                                                bldr.SetSpan(new CustomTypefaceSpan(overrideFontInfo.GetFamily(), tf, null, null), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                            }
                                            if (overrideFontInfo.GetColor() != null)
                                            {
                                                bldr.SetSpan(new ForegroundColorSpan(ConvertColor(overrideFontInfo.GetColor())), len,
                                                             text.Length + len, SpanTypes.ExclusiveExclusive);
                                            }
                                            if (overrideFontInfo.GetBold().HasValue)
                                            {
                                                if (overrideFontInfo.GetBold().Value)
                                                {
                                                    bldr.SetSpan(new StyleSpan(TypefaceStyle.Bold), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                                }
                                            }
                                            if (overrideFontInfo.GetItalic().HasValue)
                                            {
                                                if (overrideFontInfo.GetItalic().Value)
                                                {
                                                    bldr.SetSpan(new StyleSpan(TypefaceStyle.Italic), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                                }
                                            }
                                            if (overrideFontInfo.GetUnderline().HasValue)
                                            {
                                                if (overrideFontInfo.GetUnderline().Value)
                                                {
                                                    bldr.SetSpan(new UnderlineSpan(), len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                                }
                                            }
                                            if (overrideFontInfo.GetSize().HasValue)
                                            {
                                                bldr.SetSpan(new AbsoluteSizeSpan(overrideFontInfo.GetSize().Value, true),len, text.Length + len, SpanTypes.ExclusiveExclusive);
                                            }
                                        }
                                        len += text.Length;
                                        break;

                                    case ElementKind201606.Image:
                                        {
                                            var imageElement = element as IImageElement;
                                            if (string.IsNullOrEmpty(imageElement.Source))
                                            {
                                                break;
                                            }
                                            if (appendText)
                                            {
                                                // Without appending, the image still takes one
                                                // offset, so later spans line up with the caller's
                                                // placeholder.
                                                bldr.Append(" ");
                                            }

                                            if (textview is IMediaControl)
                                            {
                                                mcontrol.Media.Add(len,
                                                            new MediaElement()
                                                            {
                                                                Url = imageElement.Source,
                                                                Width = imageElement.Width,
                                                                Height = imageElement.Height
                                                            });
                                            }
                                            len += 1;
                                            (textview as IHasMeasuredControl).MeasuredControl.HasMedia = true;

                                            break;
                                        }

                                    case ElementKind201606.Button:
                                        {
                                            // Only the concrete ButtonElement type is handled
                                            // here; other button implementations give null and add
                                            // nothing.
                                            var elem = element as ButtonElement;
                                            int pos = len;
                                            if (elem == null)
                                                break;

                                            // The nested call always appends the caption, whatever
                                            // this level's appendText is.
                                            AddRichText(textview, bldr, ref len, elem.GetText(), true, fontInfo);

                                            bldr.SetSpan(new BrushSpan(elem, fontInfo), pos, len, SpanTypes.ExclusiveExclusive);
                                            break;
                                        }

                                    case ElementKind201606.Hyperlink:
                                        {
                                            var hyperLink = element as IHyperlinkElement;
                                            if (appendText)
                                            {
                                                bldr.Append(hyperLink.Text);
                                            }
                                            // The link span is applied in both modes; only the
                                            // Append depends on appendText.
                                            bldr.SetSpan(new URLSpan(hyperLink.Uri), len,
                                                               hyperLink.Text.Length + len, SpanTypes.ExclusiveExclusive);
                                            len += hyperLink.Text.Length;
                                            textview.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a plain string version of rich text. The flag decides whether a newline is
        /// inserted before the next paragraph: it is set after text or a link, and cleared after an
        /// image, a tab, or an empty paragraph. An empty paragraph writes its own newline.
        /// </summary>
        public static string ConvertRichTextToString(IRichText richText)
        {
            // For example, paragraphs "A", an empty one, then "B" give "A", then "\n" from the
            // flag and "\n" from the empty paragraph, then no separator before "B", so the result
            // is "A\n\nB". A null rich text or a null element list gives an empty string.
            var str = new StringBuilder();

            if (richText != null)
            {
                bool morethanoneParagraph = false;
                var textElements = richText.GetTextElements();

                if (textElements != null)
                {
                    foreach (var element in textElements)
                    {
                        var paragraph = element as IParagraph;
                        if (paragraph != null)
                        {
                            if (morethanoneParagraph)
                            {
                                str.Append("\n");
                            }

                            var runs = paragraph.GetRuns().ToList();

                            if (runs.Count > 0)
                            {
                                foreach (var run in runs)
                                {
                                    var it = run.GetElements();

                                    // Line breaks, buttons and other element kinds contribute
                                    // nothing and leave the flag as it is.
                                    foreach (var i in it)
                                    {
                                        if (i is ITextElement)
                                        {
                                            // A null Text appends nothing but still sets the flag.
                                            str.Append((i as ITextElement).Text);
                                            morethanoneParagraph = true;
                                        }
                                        else if (i is IHyperlinkElement)
                                        {
                                            str.Append((i as IHyperlinkElement).Text);
                                            morethanoneParagraph = true;
                                        }
                                        else if (i is IImageElement)
                                        {
                                            str.Append(" ");
                                            morethanoneParagraph = false;
                                        }
                                        else if (i is ITabElement)
                                        {
                                            // Writes one tab character per count on the tab
                                            // element.
                                            for (int x = 0; x < (i as TabElement).Count; x++)
                                            {
                                                // The count is read through the concrete TabElement
                                                // type on each pass, so tab elements must be of that
                                                // class. A count of 3 writes three tab characters.
                                                str.Append("\t");
                                            }
                                            morethanoneParagraph = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                str.Append("\n");
                                morethanoneParagraph = false;
                            }
                        }
                    }
                }
            }

            return str.ToString();
        }

        /// <summary>
        /// Applies the first run font that yields a typeface, and looks only at the first
        /// paragraph; it returns after that paragraph even when no typeface was set.
        /// </summary>
        public static void SetTypeface(TextView textview, IRichText source)
        {
            // When a source is given, its element list must not be null.
            if (source != null)
            {
                var textElements = source.GetTextElements();
                foreach (var element in textElements)
                {
                    var paragraph = element as IParagraph;
                    if (paragraph != null)
                    {
                        var runs = paragraph.GetRuns();
                        foreach (var run in runs)
                        {
                            // Each run's font is applied with style off, so bold and italic from
                            // the run do not reach the view's typeface.
                            SetTypeface(textview, run.GetFont(), false);
                            if (textview.Typeface != null)
                            {
                                return;
                            }
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Only stdFont is applied; the rich text argument is not used, and a null font leaves the
        /// view unchanged.
        /// </summary>
        public static void SetTypeface(TextView textview, IRichText source, FontInfo stdFont)
        {
            if (stdFont != null)
            {
                SetTypeface(textview, stdFont, false);
            }
        }

        public static void SetTypefaceSize(TextView view, IFontInfo fontInfo)
        {
            if (view != null && fontInfo != null)
            {
                if (fontInfo.GetSize().HasValue)
                {
                    // The nullable size is cast to int before being applied, so fractional sizes
                    // are truncated. For example, 10.5 becomes 10 sp.
                    view.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)(int)fontInfo.GetSize());
                }
            }
        }

        /// <summary>
        /// Applies a font to a text view as an extension method. The size and colour are applied
        /// only when a typeface could be made.
        /// </summary>
        public static void SetTypeface(this TextView view, IFontInfo fontInfo, bool setTypeFaceStyle = false)
        {
            if (view != null && fontInfo != null)
            {
                var Typeface = ConvertTypeface(fontInfo, setTypeFaceStyle);
                if (Typeface != null)
                {
                    // The typeface's own style is passed, so the view does not add a synthetic
                    // bold or slant on top of it.
                    view.SetTypeface(Typeface, Typeface.Style);
                    SetTypefaceSize(view, fontInfo);

                    var color = fontInfo.GetColor();
                    if (color != null)
                    {
                        view.SetTextColor(ConvertColor(color));

                        // Re-setting the text after a colour change makes the new colour show. A
                        // text box bound to a data value resyncs from that value instead of
                        // copying its current text.
                        if (view is BlaiseTextBox && (view as BlaiseTextBox).DataValueObject != null)
                            (view as BlaiseTextBox).SyncTextWithDataValueObject();
                        else
                            view.Text = view.Text; // silly!: fix for xamarin bug in textcolor 

                        // Layout is requested only after a colour change, because that path sets
                        // the text again.
                        view.RequestLayout();
                    }
                }

                // The font is stored on the measured control even when no typeface was made. An
                // IFontInfo that is not a FontInfo stores null.
                if (view is IHasMeasuredControl)
                {
                    (view as IHasMeasuredControl).MeasuredControl.Font = fontInfo as FontInfo;
                }
            }
        }

        /// <summary>
        /// Style is only computed when setTypeFaceStyle is true; otherwise the style is normal. A
        /// family found in the embedded fonts is returned as is, so the computed style is not
        /// applied to it. Underline is read but cannot be carried by a Typeface.
        /// </summary>
        public static Typeface ConvertTypeface(IFontInfo source, bool setTypeFaceStyle = false)
        {
            // For example, with the style flag on, a bold and italic font whose family is not an
            // embedded font gives Typeface.Create with BoldItalic. With no family, it gives the
            // default typeface in that style.
            Typeface typeFace = null;
            if (source != null)
            {
                TypefaceStyle style = 0;
                if (setTypeFaceStyle)
                {
                    bool isBold = source.GetBold().HasValue && source.GetBold().Value;
                    bool isItalic = source.GetItalic().HasValue && source.GetItalic().Value;
                    bool underline = source.GetUnderline().HasValue ? source.GetUnderline().Value : false;

                    if (isBold && isItalic)
                    {
                        style = TypefaceStyle.BoldItalic;
                    }
                    else if (isBold)
                    {
                        style = TypefaceStyle.Bold;
                    }
                    else if (isItalic)
                    {
                        style = TypefaceStyle.Italic;
                    }
                }

                if (!string.IsNullOrEmpty(source.GetFamily()))
                {
                    // The family name is looked up in the embedded font table exactly as given.
                    if (Helper.EmbeddedFonts != null && Helper.EmbeddedFonts.ContainsKey(source.GetFamily()))
                    {
                        typeFace = Helper.EmbeddedFonts[source.GetFamily()];
                    }
                    else
                    {
                        typeFace = Typeface.Create(source.GetFamily(), style);
                    }
                }
                else
                {
                    typeFace = Typeface.DefaultFromStyle(style);
                }
            }
            return typeFace;
        }

        /// <summary>
        /// Always returns a typeface and ignores weight and slant. A null font or an empty family
        /// falls back to the default typeface.
        /// </summary>
        public static Typeface ConvertTypeface(FontInfo source)
        {
            // style stays 0, Android's normal style, in every branch.
            Typeface typeFace = null;
            TypefaceStyle style = 0;
            if (source != null)
            {
                if (!string.IsNullOrEmpty(source.Family))
                {
                    if (Helper.EmbeddedFonts != null && Helper.EmbeddedFonts.ContainsKey(source.Family))
                    {
                        typeFace = Helper.EmbeddedFonts[source.Family];
                    }
                    else
                    {
                        typeFace = Typeface.Create(source.Family, style);
                    }
                }
                else
                {
                    typeFace = Typeface.DefaultFromStyle(style);
                }
            }
            else
            {
                typeFace = Typeface.DefaultFromStyle(style);
            }
            return typeFace;
        }

        public static GravityFlags Convert2Gravity(IBaseControl baseControl)
        {
            HorizontalAlignment hAlign = default(HorizontalAlignment);
            VerticalAlignment vAlign = default(VerticalAlignment);
            // The base gravity is CenterVertical|Left. A Center or Right alignment replaces the
            // Left, as OR-ing onto it would give Left or FillHorizontal; the vertical flags are
            // OR-ed on, since Top and Bottom contain the CenterVertical bit.
            GravityFlags gravity = GravityFlags.CenterVertical | GravityFlags.Left;

            // Without defined alignments the result stays CenterVertical with Left.
            if (baseControl.HorizontalAlignmentDefined(out hAlign))
            {
                switch (hAlign)
                {
                    case HorizontalAlignment.Center:
                        gravity = GravityFlags.CenterVertical | GravityFlags.CenterHorizontal;
                        break;
                    case HorizontalAlignment.Left:
                        gravity |= GravityFlags.Left;
                        break;
                    case HorizontalAlignment.Right:
                        gravity = GravityFlags.CenterVertical | GravityFlags.Right;
                        break;
                }
            }

            // For example, Right gives CenterVertical with Right. OR-ing Top onto that leaves Top
            // with Right, since Top already holds the CenterVertical bit.
            if (baseControl.VerticalAlignmentDefined(out vAlign))
            {
                switch (vAlign)
                {
                    case VerticalAlignment.Center:
                        gravity |= GravityFlags.CenterVertical;
                        break;
                    case VerticalAlignment.Top:
                        gravity |= GravityFlags.Top;
                        break;
                    case VerticalAlignment.Bottom:
                        gravity |= GravityFlags.Bottom;
                        break;
                }
            }

            return gravity;
        }

        /// <summary>
        /// The default column is 0, and the stub takes the full width.
        /// </summary>
        public static Android.Views.View CreateEmptyView(int column = 0)
        {
            var view = new ViewStub(Helper.Context);

            // A zero-height stub that only holds a table column position.
            view.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0)
            {
                Column = column
            };
            return view;
        }

        /// <summary>
        /// Width defaults to match parent and height to wrap content when a dimension is not
        /// defined. Unit values are used as raw pixels without density scaling.
        /// </summary>
        public static LinearLayout.LayoutParams CreateLLParameters(IBaseControl baseControl, GridUnit columnSize = null)
        {
            HorizontalAlignment hAlign = default(HorizontalAlignment);
            int width = ViewGroup.LayoutParams.MatchParent;
            int height = ViewGroup.LayoutParams.WrapContent;

            Unit controlWidth = null;
            if (baseControl.WidthDefined(out controlWidth))
            {
                switch (controlWidth.UnitType)
                {
                    case UnitType.Auto:
                        width = ViewGroup.LayoutParams.WrapContent;
                        break;
                    case UnitType.Pixel:
                        // A Pixel value is used as given, so 120 is 120 px at any density. Unit
                        // types without a case keep the defaults.
                        width = controlWidth.Value;
                        break;
                    case UnitType.Stretch:
                        width = ViewGroup.LayoutParams.MatchParent;
                        break;
                }
            }

            Unit controlHeight = null;
            if (baseControl.HeightDefined(out controlHeight))
            {
                switch (controlHeight.UnitType)
                {
                    case UnitType.Auto:
                        height = ViewGroup.LayoutParams.WrapContent;
                        break;
                    case UnitType.Pixel:
                        height = controlHeight.Value;
                        break;
                    case UnitType.Stretch:
                        height = ViewGroup.LayoutParams.MatchParent;
                        break;
                }
            }

            var layoutParms = new LinearLayout.LayoutParams(width, height);
            // Gravity starts at 0, and Left alignment deliberately adds nothing to it.
            layoutParms.Gravity = 0;
            if (baseControl.HorizontalAlignmentDefined(out hAlign))
            {
                // For example, Center with Bottom gives CenterHorizontal with Bottom, and Left
                // with Top gives Top alone.
                switch (hAlign)
                {
                    case HorizontalAlignment.Center:
                        layoutParms.Gravity = GravityFlags.CenterHorizontal;
                        break;
                    case HorizontalAlignment.Left:
                        break;
                    case HorizontalAlignment.Right:
                        layoutParms.Gravity = GravityFlags.Right;
                        break;
                }
            }

            VerticalAlignment vAlign = default(VerticalAlignment);
            if (baseControl.VerticalAlignmentDefined(out vAlign))
            {
                switch (vAlign)
                {
                    case VerticalAlignment.Center:
                        layoutParms.Gravity = layoutParms.Gravity | GravityFlags.CenterVertical;
                        break;
                    case VerticalAlignment.Top:
                        layoutParms.Gravity = layoutParms.Gravity | GravityFlags.Top;
                        break;
                    case VerticalAlignment.Bottom:
                        layoutParms.Gravity = layoutParms.Gravity | GravityFlags.Bottom;
                        break;
                }
            }

            Thickness thickness = null;
            if (baseControl.MarginDefined(out thickness))
            {
                // Margins are passed in raw units without density scaling.
                layoutParms.SetMargins(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
            }

            return layoutParms;
        }

        internal static SizeF CalculateStringSize2(TextView textView, float textSize, Typeface typeface, float availableWidth)
        {
            // With no positive available width the layout gets int.MaxValue, so text only wraps at
            // explicit line breaks and the result is the widest natural line.
            int width = int.MaxValue;

            if (availableWidth > 0)
            {
                width = Convert.ToInt32(availableWidth);
            }

            var p = new TextPaint();
            // TextView.TextSize is in pixels; dividing by ScaledDensity turns it back into sp
            // before rounding up by half a point. Example: 42 px at scaled density 2.625 gives 16
            // + 0.5 = 16.5.
            p.TextSize = (textView.TextSize / Helper.DisplayMetrics.ScaledDensity) + 0.5f;
            p.SetTypeface(typeface);
            if (textView.TextFormatted != null)
            {
                // StaticLayout is given the view's formatted text, so span overrides (size,
                // typeface, images) take part in the measure; the textSize argument is not used
                // here, only the paint size derived from the view.
                var layout = new StaticLayout(textView.TextFormatted, p, width, Android.Text.Layout.Alignment.AlignNormal, 1, 0, false);
                // The width is the widest line plus half a pixel. The height is the layout's full
                // height without extra font padding, since the last constructor argument turns
                // that padding off.
                return new SizeF(GetMaxLineWidth(layout), Convert.ToSingle(layout.Height));
            }
            else
            {
                // Without formatted text the size is zero in both directions.
                return new SizeF();
            }
        }

        internal static SizeF CalculateStringSize2(string text, float textSize, Typeface typeface, float availableWidth)
        {
            int width = int.MaxValue;

            if (availableWidth > 0)
            {
                // Convert.ToInt32 rounds halves to even, so an available width of 100.5 becomes
                // 100.
                width = Convert.ToInt32(availableWidth);
            }

            var p = new TextPaint();
            // Here the given size is used directly, so 16 becomes 16.5, and the string is measured
            // as plain text without spans.
            p.TextSize = textSize + 0.5f;
            p.SetTypeface(typeface);
            var layout = new StaticLayout(text, p, width, Android.Text.Layout.Alignment.AlignNormal, 1, 0, false);

            return new SizeF(GetMaxLineWidth(layout), Convert.ToSingle(layout.Height));
        }

        private static float GetMaxLineWidth(StaticLayout layout)
        {
            float maxWidth = 0.0f;

            int lines = layout.LineCount;
            for (int i = 0; i < lines; i++)
            {
                // Each line width is padded by 0.5 so truncation by callers does not cut off the
                // last partial pixel; the result is the widest padded line, and 0 when the layout
                // has no lines.
                if (layout.GetLineWidth(i) + 0.5f > maxWidth)
                {
                    maxWidth = layout.GetLineWidth(i) + 0.5f;
                }
            }

            return maxWidth;
        }

        /// <summary>
        /// With no available width, the text wraps only at its own line breaks.
        /// </summary>
        internal static SizeF CalculateStringSize(float textSize, Typeface typeface, string text)
        {
            return CalculateStringSize2(text, textSize, typeface, 0.0f);
        }

        public static SizeF CalculateTextSize2(TextView textView, FontInfo font, float availableWidth)
        {
            // ConvertTypeface accepts a null font and returns the default typeface for it.
            Android.Graphics.Typeface tf = ConvertTypeface(font);

            if (textView != null)
            {
                // A null text view gives an empty size.
                return CalculateStringSize2(textView, font != null ? font.Size : textView.TextSize, tf, availableWidth);
            }
            return new SizeF();
        }

        public static SizeF CalculateTextSize2(string s, FontInfo font, float availableWidth)
        {
            Android.Graphics.Typeface tf = ConvertTypeface(font);
            // The font must not be null here; it is dereferenced for its size.
            return CalculateStringSize2(s, (float)font.Size, tf, availableWidth);
        }

        /// <summary>
        /// The font must not be null, and the text is measured without a wrap width.
        /// </summary>
        public static SizeF CalculateTextSize(string s, FontInfo font)
        {
            Android.Graphics.Typeface tf = ConvertTypeface(font);
            return CalculateStringSize(font.Size, tf, s);
        }

        /// <summary>
        /// The first interface the control implements decides the text source, from IHasGetText
        /// down to IHasRichText; a control with none leaves the view unchanged. Only the
        /// IHasGetText and IHasRichText5 paths use the control's font.
        /// </summary>
        public static void SetRichText(this TextView view, IBaseControl baseControl)
        {
            IHasFont hasFont = baseControl as IHasFont;
            FontInfo font = null;
            if (hasFont != null && hasFont.Font != null)
            {
                // The view receives the result of CopyFontInfo rather than the control's own
                // FontInfo object.
                font = PritaNor.Blaise.Layout.Measurement.ControlMeasurement.CopyFontInfo(hasFont.Font, font, true);
            }

            if (baseControl is IHasGetText)
            {
                var text = (baseControl as IHasGetText).GetText();
                if (font != null)
                {
                    SetTypeface(view, text, font);
                    AddRichText(view, text, font);
                }
                else
                {
                    SetTypeface(view, text);
                    AddRichText(view, text);
                }
            }
            else if (baseControl is IHasRichText5)
            {
                FontInfo overridefont = null;
                if (font != null)
                {
                    // The override font passed to SetTypeface is a second copy made with the false
                    // flag of CopyFontInfo, while AddRichText receives the first copy.
                    overridefont = PritaNor.Blaise.Layout.Measurement.ControlMeasurement.CopyFontInfo(font,
                        overridefont, false);
                }
                SetTypeface(view, (baseControl as IHasRichText5).Text, overridefont);
                AddRichText(view, (baseControl as IHasRichText5).Text, font);
            }
            else if (baseControl is IHasRichText4)
            {
                // The older rich text interfaces have no font path, so the typeface comes from the
                // first paragraph's run fonts.
                SetTypeface(view, (baseControl as IHasRichText4).Text);
                AddRichText(view, (baseControl as IHasRichText4).Text);
            }
            else if (baseControl is IHasRichText3)
            {
                SetTypeface(view, (baseControl as IHasRichText3).Text);
                AddRichText(view, (baseControl as IHasRichText3).Text);
            }
            else if (baseControl is IHasRichText2)
            {
                SetTypeface(view, (baseControl as IHasRichText2).Text);
                AddRichText(view, (baseControl as IHasRichText2).Text);
            }
            else if (baseControl is IHasRichText)
            {
                SetTypeface(view, (baseControl as IHasRichText).Text);
                AddRichText(view, (baseControl as IHasRichText).Text);
            }
        }

        /// <summary>
        /// Scales a layout size by display density with half-to-even rounding; 100 at density 2.625
        /// gives 262.5, which becomes 262.
        /// </summary>
        public static int CalcAndroidWidth(int width)
        {
            return Convert.ToInt32(width * Helper.DisplayMetrics.Density);
        }

        /// <summary>
        /// Applies the same scaling to heights; for example, 40 at density 1.5 gives 60.
        /// </summary>
        public static int CalcAndroidHeight(int height)
        {
            return Convert.ToInt32(height * Helper.DisplayMetrics.Density);
        }

        public static void SetBitmap(this ImageView view, MediaElementDictionary dictionary, string imageUri, Unit width, Unit height)
        {
            // -1 marks a size that is not in pixels, and GetBitmap ignores values that are not
            // positive.
            int w = -1, h = -1;
            if (width.UnitType == UnitType.Pixel)
            {
                w = width.Value;
            }
            if (height.UnitType == UnitType.Pixel)
            {
                h = height.Value;
            }

            Bitmap bitmap = GetBitmap(dictionary, imageUri, w, h);
            // When no bitmap is found, the view keeps its current image.
            if (bitmap != null)
            {
                view.SetImageBitmap(bitmap);
            }
        }

        public static Bitmap GetBitmap(MediaElementDictionary dictionary, string imageURI, int width = 0, int height = 0)
        {
            // A null dictionary or an unknown URI gives null.
            if (dictionary != null && dictionary.ContainsKey(imageURI))
            {
                Medium medium = dictionary[imageURI];
                if (medium != null)
                {
                    // Only width or height values above zero are written into the options, and
                    // those fields are outputs of decoding. InTargetDensity is set from the
                    // rounded density factor, for example 2.625 becomes 3.
                    BitmapFactory.Options options = new BitmapFactory.Options();
                    if (height > 0)
                    {
                        options.OutHeight = height;
                    }
                    if (width > 0)
                    {
                        options.OutWidth = width;
                    }
                    options.InTargetDensity = Convert.ToInt32(Helper.DisplayMetrics.Density);
                    // The whole stored byte array is decoded with these options.
                    return BitmapFactory.DecodeByteArray(medium.Data, 0, medium.Data.GetLength(0), options);
                }
            }
            return null;
        }

        /// <summary>
        /// Turns text the device formatted into the invariant form the data layer expects. Doubles
        /// get '.' as the decimal separator; dates are parsed with the UI culture's short date
        /// pattern, which throws on a mismatch, and written as d-M-yyyy; date-times keep only
        /// H:mm:ss.
        /// </summary>
        public static string ConvertClientTextToStandard(IDataValue value, string clientFormattedText)
        {
            if (value != null && !string.IsNullOrEmpty(clientFormattedText))
            {
                // The UI culture, not the formatting culture, supplies the separators and patterns
                // used below.
                var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                switch (value.DataType)
                {
                    case DataType.Real:
                        // Commas are replaced first, so any comma, including one used for
                        // grouping, turns into a decimal point.
                        clientFormattedText = clientFormattedText.Replace(',', '.');
                        // For example, "3,14" becomes "3.14" in the comma step, and the separator
                        // step then changes nothing when the culture's separator is a comma.
                        return clientFormattedText.Replace(culture.NumberFormat.NumberDecimalSeparator, @".");
                    case DataType.Date:
                        // With a null provider, ParseExact takes the remaining format details from
                        // the current culture.
                        DateTime dt = DateTime.ParseExact(clientFormattedText, culture.DateTimeFormat.ShortDatePattern, null);
                        return dt.ToString("d-M-yyyy");

                    case DataType.Time:
                        // For example, "2:05 PM" in an English culture becomes "14:05:00".
                        return DateTime.Parse(clientFormattedText, culture.DateTimeFormat).ToString("H:mm:ss");
                }
            }

            // A null value, empty text or any other data type returns the text unchanged.
            return clientFormattedText;
        }

        /// <summary>
        /// Applies a runtime property change directly to a view. Width and Height are reported as
        /// handled without touching the view. FontName falls through and returns false even though
        /// it has been applied.
        /// </summary>
        public static bool UpdateProperty(View view, string propertyName, IConstantPropertyValue value)
        {
            // Property names are compared ignoring case, so "width" also matches. A null view
            // returns false.
            if (view != null)
            {
                if (String.Compare(propertyName, "Width", true) == 0)
                {
                    return true;
                }
                else if (String.Compare(propertyName, "Height", true) == 0)
                {
                    return true;
                }
                else if (String.Compare(propertyName, "FontName", true) == 0)
                {
                    // The value must be a font property value, and the view must carry a measured
                    // control. A view that is not a TextView has its font stored but gets no
                    // typeface, since the extension does nothing for a null view.
                    IFontInfo fontInfo = (value as IFontPropertyValue).Value;
                    (view as IHasMeasuredControl).MeasuredControl.Font = fontInfo as FontInfo;
                    
                    // The style flag is on here, so bold and italic from the font reach the
                    // typeface, unlike in the rich text paths.
                    SetTypeface(view as TextView, fontInfo, true);

                }
                else if (String.Compare(propertyName, "Visibility", true) == 0)
                {
                    var mc = (view as IHasMeasuredControl).MeasuredControl;
                    // Without a measured control the view is left as it was, yet true is still
                    // returned.
                    if (mc != null)
                    {
                        switch ((value as IVisibilityPropertyValue).Value)
                        {
                            case Visibility.Collapsed:
                                view.Visibility = ViewStates.Gone;
                                mc.Visibility = Visibility.Collapsed;
                                break;
                            case Visibility.Hidden:
                                view.Visibility = ViewStates.Invisible;
                                mc.Visibility = Visibility.Hidden;
                                break;
                            case Visibility.Visible:
                                view.Visibility = ViewStates.Visible;
                                mc.Visibility = Visibility.Visible;
                                break;
                        }
                        // The measured control's visibility is updated along with the view's, then
                        // the view is refreshed so the layout reflects the change.
                        mc.RefreshView();
                    }                    
                    return true;
                }
                else if (String.Compare(propertyName, "Background", true) == 0)
                {
                    // The two-argument call builds the new brush with the measured control's
                    // stored border and corner data.
                    var drawable = GetBackgroundDrawable((value as IBrushPropertyValue).GetValue(),
                        (view as IHasMeasuredControl).MeasuredControl);
                    view.Background = drawable;
                    var font = (view as IHasMeasuredControl).MeasuredControl.Font;

                    if (font != null && font.GetColor() != null)
                    {
                        // Writes the font colour channels and the view's text to the console;
                        // reading the text needs the view to be a TextView.
                        Console.WriteLine("Updating property Background: Colors R {0} G {1} B {2} A {3} Text {4}"
                            , font.GetColor().R, font.GetColor().G, font.GetColor().B, font.GetColor().A
                            , (view as TextView).Text);
                    }
                    else
                    {
                        Console.WriteLine("FontInfo not assigned");
                    }

                    return true;
                }
                else if (String.Compare(propertyName, "BorderWidth", true) == 0)
                {
                    var mcontrol = (view as IHasMeasuredControl).MeasuredControl;
                    // A border width or colour change rebuilds the background drawable only when
                    // the control already has both a border width and a background brush. The new
                    // value is passed in as an override, not stored, except for the colour.
                    if (mcontrol != null && mcontrol.BorderWidth != null)
                    {
                        var borderWidth = mcontrol.BorderWidth;
                        Drawable drawable = null;
                        if (mcontrol.Background != null)
                        {
                            // For example, a new Left width of 3 at density 2 gives a 6 px stroke,
                            // drawn only if the control has a border colour.
                            drawable = GetBackgroundDrawable(mcontrol.Background,
                                mcontrol, (value as IThicknessPropertyValue).Value);
                            view.Background = drawable;
                        }
                    }
                    return true;
                }
                else if (String.Compare(propertyName, "BorderColor", true) == 0)
                {
                    var mcontrol = (view as IHasMeasuredControl).MeasuredControl;
                    if (mcontrol != null && mcontrol.BorderWidth != null)
                    {
                        mcontrol.BorderColor = (value as IColorPropertyValue).Value;
                        Drawable drawable = null;
                        if (mcontrol.Background != null)
                        {
                            drawable = GetBackgroundDrawable(mcontrol.Background,
                                mcontrol, null, (value as IColorPropertyValue).Value);
                            view.Background = drawable;

                        }
                    }
                    return true;
                }
            }
            // Reached by FontName as well as by any name not handled above.
            return false;
        }

        /// <summary>
        /// Maps a property to the name and value a view would take: width and height are scaled
        /// from units to pixels by display density. Unknown properties, or a background of another
        /// value type, return false with null outputs.
        /// </summary>
        internal static bool SetControlValue(Type controlType, string propertyName, IConstantPropertyValue value, out string controlPropName, out object controlPropValue)
        {
            // Both outputs start as null, so every false return leaves them null.
            controlPropName = null;
            controlPropValue = null;

            if (String.Compare(propertyName, "Width", true) == 0)
            {
                controlPropName = "Width";
                // Only the number is read and the unit type is not consulted; 50 at density 2
                // gives 100.
                controlPropValue = CalcAndroidWidth((value as IUnitPropertyValue).Value.Value);
                return true;
            }
            else if (String.Compare(propertyName, "Height", true) == 0)
            {

                controlPropName = "Height";
                controlPropValue = CalcAndroidHeight((value as IUnitPropertyValue).Value.Value);
                return true;
            }
            else if (String.Compare(propertyName, "Visibility", true) == 0)
            {
                controlPropName = "Visibility";
                // A visibility value outside these three leaves the output value null while still
                // returning true.
                switch ((value as IVisibilityPropertyValue).Value)
                {
                    case Visibility.Collapsed:
                        controlPropValue = ViewStates.Gone;
                        break;
                    case Visibility.Hidden:
                        controlPropValue = ViewStates.Invisible;
                        break;
                    case Visibility.Visible:
                        controlPropValue = ViewStates.Visible;
                        break;
                }
                return true;
            }
            else if (String.Compare(propertyName, "Background", true) == 0)
            {
                controlPropName = "Background";
                if (value is IBrushPropertyValue)
                {
                    // This goes through the private brush overload, which casts to a solid colour
                    // brush, so a non-solid brush fails here.
                    controlPropValue = ConvertColor((value as IBrushPropertyValue).GetValue());
                }
                else if (value is IColorPropertyValue)
                {
                    // The converted Android colour is returned boxed as an object.
                    controlPropValue = ConvertColor((value as IColorPropertyValue).Value);
                }
                else
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
