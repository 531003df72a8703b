using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using System.Drawing;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.Measurement
{
    /// <summary>
    /// Splits measurement into a platform independent part and platform dependent helpers, so
    /// shared sizing logic can run against any native text measurer.
    /// </summary>
    public interface ICalculatesSize
    {
        // Returns the calculated size based on the available size and control properties. Sizes are in device independent units (dip's)
        // The platform independent measurement logic
        SizeF GetIntrinsicSize(float availableWidth, float availableHeight);

        // Provides the platform independent access to the measured control properties.
        IMeasuredControl MeasuredControl { get; }

        // The platform dependent measurement logic
        ICalculatesTextSize CalculatesTextSize { get; }

        /// <summary>
        /// Gives access to the data value the control shows, which sizing may read when the
        /// measured text depends on the value.
        /// </summary>
        IHasGetDataValueObject HasGetDataValueObject { get; }

        // The current selected font
        IHasFontInfo HasFontInfo { get; }

        ///  The platform dependent size constraints
        IHasSizeConstraints HasSizeConstraints { get; }

        // Rich text accessor
        IContainsRichText ContainsRichText { get; }
    }

    /// <summary>
    /// Platform side of text measurement. Sizes it returns are expected in the same device
    /// independent units as GetIntrinsicSize.
    /// </summary>
    public interface ICalculatesTextSize
    {
        //  Predefined size. Used for watermarks
        SizeF GetTextSize(string s, PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo fontInfo);

        // Measurement is performed on this platform
        bool CalculatesControlDimensions { get; }

        // Sometimes enums or set controls contain images. These images need to be translated to characters. Fe. checkboxes.
        bool ContainsImages { get; }

        // The really hard part. Calculate the size of a text. We need a multiline perameter. This is not always available.
        SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo fontInfo = null);
    }

    /// <summary>
    /// Exposes the rich text to measure, since plain strings lose markup that changes the measured
    /// size.
    /// </summary>
    public interface IContainsRichText
    {
        IRichText RichText { get; }
    }

    /// <summary>
    /// Font is used for normal text and WatermarkFont for watermark text, so each can be measured
    /// with its own font.
    /// </summary>
    public interface IHasFontInfo
    {
        FontInfo Font { get; }
        FontInfo WatermarkFont { get; }
    }

    /// <summary>
    /// Returns the data value object behind the control, used when the displayed text depends on
    /// the stored value.
    /// </summary>
    public interface IHasGetDataValueObject
    {
        IDataValueObject GetDataValueObject();
    }

    /// <summary>
    /// Platform limits applied around calculated sizes, in device independent units.
    /// </summary>
    public interface IHasSizeConstraints
    {
        // Valid for all platforms
        float MinimalNativeWidth { get; }
        float MinimalNativeHeight { get; }

        // Platform dependent
        int DefaultTextLength { get; }
        /// <summary>
        /// Extra height and width added to a calculated text size, for platform chrome such as
        /// padding or borders that text measurement does not include.
        /// </summary>
        float AddToCalculatedHeight { get; }
        float AddToCalculatedWidth { get; }
    }
}
