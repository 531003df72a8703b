/*
 * Holds the page size in PDF points and the rendering options that PdfCreator reads; the default
 * 595 x 842 is SetSizeMm(210, 297), an A4 sheet, rounded.
 */
using System.Threading;
using System.Globalization;

namespace PritaNor.Blaise.Layout.ControlsPdf.Output
{
    public class PdfRenderSettings
    {
        private const float Dpi = 72;
        private const float InchPerMillimeters = 0.03937F;

        public PdfRenderSettings()
        {
            this.DisplayWatermarks = true;
            this.DisplayUserValues = true;
            this.TargetWidth = 595;
            this.TargetHeight = 842;
            this.DefaultInputCornerRadius = 1;
            this.ExceptionBehaviour = RenderExceptionBehaviour.Default;
            this.Culture = Thread.CurrentThread.CurrentUICulture;
            this.LeftToRight = true;
        }

        public bool DisplayWatermarks { get; set; }

        public bool DisplayUserValues { get; set; }

        public float TargetWidth { get; set; }

        public float TargetHeight { get; set; }

        public float DefaultInputCornerRadius { get; set; }

        public RenderExceptionBehaviour ExceptionBehaviour { get; set; }

        public CultureInfo Culture { get; set; }

        public bool LeftToRight { get; set; }

        /// <summary>
        /// Converts millimetres to points through inches, e.g. 210 x 0.03937 x 72 ≈ 595.3 and 297
        /// gives ≈ 841.9; inputs are not range-checked.
        /// </summary>
        public void SetSizeMm(float width, float height)
        {
            this.TargetWidth = width * InchPerMillimeters * Dpi;
            this.TargetHeight = height * InchPerMillimeters * Dpi;
        }
    }
}
