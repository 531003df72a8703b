using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using GridType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridType;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// What the Android controls share: the context and display metrics the controller sets, the pools
    /// of measured rows, columns and layout parameters, the embedded fonts, the field a dialog activity
    /// edits, and the placing of a measured control's view in its parent's view.
    /// Measurements are in dip; views are placed in pixels (dip times the display density).
    /// </summary>
    public static class Helper
    {
        public static Context Context { get; set; }

        public static DisplayMetrics DisplayMetrics { get; set; } = new DisplayMetrics();

        public static Pool<MeasuredColumn> ColumnPool { get; set; }

        public static Pool<MeasuredRow> RowPool { get; set; }

        public static Pool<RelativeLayout.LayoutParams> RelativeLayoutParamsPool { get; set; }

        public static Pool<FrameLayout.LayoutParams> ScrollViewLayoutParamsPool { get; set; }

        /// <summary>
        /// The survey's own fonts by family name; null until the controller has loaded them.
        /// </summary>
        public static Dictionary<string, Typeface> EmbeddedFonts { get; set; }

        /// <summary>
        /// The field a date, time or classification dialog activity edits: an intent cannot carry it,
        /// so the control sets it before the activity starts.
        /// </summary>
        public static IDataValueObject DataValueObject { get; set; }

        public static BlaiseClassificationTextBox ClassificationTextBox { get; set; }

        /// <summary>
        /// Adds the control's view to the view of its parent grid, then places it.
        /// </summary>
        public static void CreateView(IMeasuredControl measuredControl)
        {
            View view = measuredControl.View as View;
            ViewGroup parentView = GetParentView(measuredControl);
            if (view == null || parentView == null)
            {
                return;
            }
            if (view.Parent != parentView)
            {
                if (view.Parent is ViewGroup)
                {
                    (view.Parent as ViewGroup).RemoveView(view);
                }
                parentView.AddView(view);
            }
            RefreshView(measuredControl);
        }

        /// <summary>
        /// Places the view at the position and size the last arrange gave its measured control.
        /// </summary>
        public static void RefreshView(IMeasuredControl measuredControl)
        {
            View view = measuredControl.View as View;
            if (view == null || GetParentView(measuredControl) == null)
            {
                return;
            }
            view.LayoutParameters = new AbsoluteLayout.LayoutParams(ToPixels(measuredControl.ActualWidth), ToPixels(measuredControl.ActualHeight),
                ToPixels(measuredControl.Left), ToPixels(measuredControl.Top));
        }

        /// <summary>
        /// Draws the lines between the rows and/or the columns that the grid's view defines.
        /// </summary>
        public static void DrawGridLines(Canvas canvas, MeasuredGrid grid)
        {
            IHasGridLinesDefined gridLines = grid.View as IHasGridLinesDefined;
            GridType gridType;
            if (gridLines == null || !gridLines.GridLinesDefined(out gridType) || gridType == GridType.None || gridType == GridType.Unspecified)
            {
                return;
            }
            Runtime.DataContract.Layout.Types.Color color;
            int width;
            Paint paint = new Paint();
            if (gridLines.GridLineColorDefined(out color) && color != null)
            {
                paint.Color = AndroidConverter.ConvertColor(color);
            }
            paint.StrokeWidth = gridLines.GridLineWidthDefined(out width) ? width * DisplayMetrics.Density : DisplayMetrics.Density;

            float right = ToPixels(grid.ActualWidth);
            float bottom = ToPixels(grid.ActualHeight);
            if (gridType == GridType.Horizontal || gridType == GridType.Both)
            {
                float y = 0;
                for (int i = 0; i < grid.Rows.Count - 1; i++)
                {
                    y += grid.Rows[i].ActualHeight;
                    canvas.DrawLine(0, ToPixels(y), right, ToPixels(y), paint);
                }
            }
            if (gridType == GridType.Vertical || gridType == GridType.Both)
            {
                float x = 0;
                for (int i = 0; i < grid.Columns.Count - 1; i++)
                {
                    x += grid.Columns[i].ActualWidth;
                    canvas.DrawLine(ToPixels(x), 0, ToPixels(x), bottom, paint);
                }
            }
        }

        /// <summary>
        /// One paragraph with one run holding the text in the given font.
        /// </summary>
        public static IRichText CreateRichTextForString(string text, FontInfo font)
        {
            return new RichText6
            {
                TextElements = new List<RichTextElement2>
                {
                    new Paragraph6 { Runs = new List<Run6> { new Run6 { Font = font, Elements = new List<RunElement6> { new TextElement6 { Text = text } } } } }
                }
            };
        }

        /// <summary>
        /// The most answers a set field takes: its cardinality, else one per category of its members.
        /// </summary>
        public static int MaxItemCount(SetType setType)
        {
            if (setType.Cardinality != null && setType.Cardinality.HasValue)
            {
                return setType.Cardinality.Value;
            }
            return setType.MemberType.Categories.Count;
        }

        private static ViewGroup GetParentView(IMeasuredControl measuredControl)
        {
            return measuredControl.Parent == null ? null : measuredControl.Parent.View as ViewGroup;
        }

        private static int ToPixels(float dip)
        {
            return Convert.ToInt32(dip * DisplayMetrics.Density);
        }
    }
}
