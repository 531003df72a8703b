/*
 * Supplies the string keys for layout control properties, grouped by region into those shared by
 * every control and those for SimpleText, Button, Slider and DataGrid. The class holds only const
 * strings, so the compiler copies each value into every assembly that uses it, and changing a
 * value means rebuilding those callers too or they keep the old text. The regions only group the
 * names; nothing here ties a name to a control type.
 */
namespace PritaNor.Blaise.Constants
{
    /// <summary>
    /// Defines the names of properties that can be specified for controls
    /// on the layout
    /// </summary>
    public static class ControlPropertyNames
    {
        #region Property names for all controls

        /// <summary>
        /// Each constant is the property text with "Name" appended, so the spelled-out
        /// "ColumnIndex" and the shortened "ColSpan" are both exact values and must not be made
        /// consistent by editing them.
        /// </summary>
        public const string RowIndexName = "RowIndex";
        public const string ColumnIndexName = "ColumnIndex";
        public const string RowSpanName = "RowSpan";
        public const string ColSpanName = "ColSpan";
        public const string VisibilityName = "Visibility";
        public const string HorizontalAlignmentName = "HorizontalAlignment";
        public const string VerticalAlignmentName = "VerticalAlignment";
        public const string BackgroundName = "Background";
        public const string MarginName = "Margin";
        public const string WidthName = "Width";
        public const string HeightName = "Height";
        public const string MinWidthName = "MinWidth";
        public const string MinHeightName = "MinHeight";
        public const string MaxWidthName = "MaxWidth";
        public const string MaxHeightName = "MaxHeight";
        public const string EnabledName = "Enabled";
        public const string ScreenReaderTextName = "ScreenReaderText";
        public const string ScreenReaderTextKeyName = "ScreenReaderTextKey";
        public const string ToolTipTextName = "ToolTipText";
        /// <summary>
        /// The doubled suffix follows the same rule, because the property itself is called
        /// ToolTipFontName.
        /// </summary>
        public const string ToolTipFontNameName = "ToolTipFontName";
        public const string ToolTipKeyName = "ToolTipKey";

        #endregion
        #region Property names for SimpleText

        public const string CommentName = "Comment";

        #endregion
        #region Property names for Button

        public const string TextMarginName = "TextMargin";
        public const string BorderWidthName = "BorderWidth";
        public const string BorderColorName = "BorderColor";
        public const string CornerRadiusName = "CornerRadius";
        #endregion

        #region Property names for Slider

        public const string TicksPerIntervalName = "TicksPerInterval";

        public const string LabelIntervalName = "LabelInterval";

        public const string OrientationName = "Orientation";

        public const string TickPlacementName = "TickPlacement";

        public const string IsSnapToTickEnabledName = "IsSnapToTickEnabled";

        public const string ThumbSizeName = "ThumbSize";

        public const string TrackSizeName = "TrackSize";

        public const string NeutralPositionName = "NeutralPosition";

        /// <summary>
        /// Their place in the Slider region is only grouping; the values hold no tie to the Slider
        /// type.
        /// </summary>
        public const string StrokeColorName = "StrokeColor";
        public const string StrokeWidthName = "StrokeWidth";
        public const string StrokeStyleName = "StrokeStyle";
        /// <summary>
        /// FontNameName carries the doubled suffix for the same reason as ToolTipFontNameName.
        /// </summary>
        public const string FontNameName = "FontName";
        public const string HorizontalTextAlignmentName = "HorizontalTextAlignment";
        public const string VerticalTextAlignmentName = "VerticalTextAlignment";
        #endregion

        #region Property names for DataGrid


        public const string GridLinesName = "GridLines";
        public const string GridLineColorName = "GridLineColor";
        public const string GridLineWidthName = "GridLineWidth";
        public const string EvenRowColorName = "EvenRowColor";
        public const string OddRowColorName = "OddRowColor";

        public const string HorizontalScrollBarName = "HorizontalScrollBar";
        public const string VerticalScrollBarName = "VerticalScrollBar";

        #endregion 
    }
}
