using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System.Drawing;

namespace PritaNor.Blaise.Layout.Measurement
{
    /// <summary>
    /// Base IMeasuredControl interface. This interface defines the properties a use control should implement to use platform independent measurement.
    /// </summary>
    public interface IMeasuredControl : IBaseControlExplicit, IBaseControl, IHasBackgroundDefined, Runtime.DataContract.DataEntry2.Controls.IHasGetBackground
    {
        //
        // Datacontract interface methods
        //

        bool IsHorizontalScrollable { get; set; }
        /// <summary>
        /// Scroll flags feed IsInHorizontalScrollableArea and IsInVerticalScrollableArea, which
        /// also hold for children of a scrollable control.
        /// </summary>
        bool IsVerticalScrollable { get; set; }
        bool IsPanel { get; set; }
        bool IsGrid { get; set; }
        bool HasMedia { get; set; }
        /// <summary>
        /// The native view linked to this measured layout, kept as object so the contract stays
        /// platform independent.
        /// </summary>
        object View { get; set; }

        //
        // Explicit methods.
        //

        // Method to reset all postional information of the measured control
        void Reset();

        // Underlying BaseControl
        IBaseControl BaseControl { get; set; }

        // Parent measured control
        MeasuredGrid Parent { get; set; }

        // Parent measured panel
        IMeasuredControl Panel { get; set; }

        // Value of the desired width before applying explicit min and max dimensions
        float DesiredWidth { get; set; }

        // Value of the actual width after applying explicit min and max dimensions
        float ActualWidth { get; set; }

        // Value of the desired height before applying explicit min and max dimensions
        float DesiredHeight { get; set; }

        // Value of the actual height after applying explicit min and max dimensions
        float ActualHeight { get; set; }

        // Value of the explicit MinWidth
        float MinWidth { get; set; }

        // Value of the explicit MinHeight
        float MinHeight { get; set; }

        // Value of the explicit MaxWidth
        float MaxWidth { get; set; }

        // Value of the explicit MaxHeight
        float MaxHeight { get; set; }

        //
        // Interface methods
        //

        // Called to measure the control 
        void Measure(float availableWidth, float availableHeight);

        // Called to perform post measure actions for the measured control.
        void PerformPostMeasureActions();

        // Called to perform post arrange actions for the measured control.
        void PerformPostArrangeActions();

        // Called to create the use controls.
        void CreateView();

        // Called to refresh the use controls.
        void RefreshView();

        // Called to return the desired size of the control.
        SizeF GetIntrinsicSize(float availableWidth, float availableHeight);

        // Called when measurement ready and the actual size of the control may be determined.
        void Arrange(float finalWidth, float finalHeight, bool isLeftToRight);

        //
        // Alignment
        //

        // Alignment of the text in the final cell size.
        HorizontalAlignment HorizontalContentAlignment { get; set; }

        // Alignment of the text in the final cell size.
        VerticalAlignment VerticalContentAlignment { get; set; }


        //
        // Position
        //

        // Position of the control taking in account scrollable panels.
        float Left { get; set; }

        // Position of the control taking in account scrollable panels.
        float Top { get; set; }

        // Absolute X position of the control taking in account scrollable panels.
        float AbsolutePositionX { get; }

        // Absolute Y position of the control taking in account scrollable panels.
        float AbsolutePositionY { get; }

        // Returns the top/left offset to the control
        PritaNor.Blaise.Runtime.DataContract.Layout.Types.Point GetOffsetToControl(IMeasuredControl control);

        // Returns wether the control is a horizontal scrollable control or a child of a horizontal scrollable control
        bool IsInHorizontalScrollableArea { get; }

        // Returns wether the control is a vertical scrollable control or a child of a vertical scrollable control
        bool IsInVerticalScrollableArea { get; }

        /// <summary>
        /// True when an ancestor or the containing grid column or row sizes to its content, so
        /// available space cannot be taken as fixed while measuring.
        /// </summary>
        bool HasAutoWidthParent { get; }
        bool IsInAutoWidthColumn { get; }
        bool HasAutoHeightParent { get; }
        bool IsInAutoHeightRow { get; }

        //
        // Properties
        //

        IRichText Text { get; set; }
        /// <summary>
        /// Layout properties that change measured size; setting them after Measure needs a new
        /// measure and arrange pass.
        /// </summary>
        PritaNor.Blaise.Runtime.DataContract.Layout.Types.IBrush Background { get; set; }
        ControlKind ControlKind { get; set; }
        Thickness BorderWidth { get; set; }
        CornerRadius CornerRadius { get; set; }
        IColor BorderColor { get; set; }
        Thickness TextMargin { get; set; }
        FontInfo Font { get; set; }
        FontInfo WatermarkFont { get; set; }
        string Watermark { get; set; }
    }
}
