/*
 * Strokes the path that a shape subclass builds in DrawPath, using the shape's stroke width,
 * colour and style. The constructor is protected, so only subclasses such as the rectangle control
 * create instances.
 */
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfShapeControl : PdfBaseControl<IShape>
    {
        #region Constructors

        protected PdfShapeControl(IShape control, PdfCreator pdfCreator) : base(control, pdfCreator)
        {
        }
        #endregion

        public override void RenderBorder()
        {
            DrawPath();

            int lineWidth;
            // No stroke is painted when the width is undefined or not positive. When no colour is
            // defined, the current stroke colour is kept.
            if (Control.StrokeWidthDefined(out lineWidth) && lineWidth > 0)
            {
                Color strokeColor;
                if (Control.StrokeColorDefined(out strokeColor))
                    Content.SetColorStroke(ColorAdapter.Instance.ConvertColor(strokeColor));

                Content.SetLineWidth(lineWidth);

                LineStyle style = default(LineStyle);
                if (Control.StrokeStyleDefined(out style))
                {
                    switch (style)
                    {
                        case LineStyle.Dot:
                            // Dot: the dash length is the width squared and the phase equals the
                            // width, so width 2 gives 4-point dashes and 4-point gaps.
                            Content.SetLineDash(lineWidth * lineWidth, lineWidth);
                            break;
                        case LineStyle.Dash:
                            // Dash: the on length, off length and phase are all twice the width,
                            // so width 2 gives 4-point dashes and gaps. Other styles set no dash.
                            Content.SetLineDash(lineWidth * 2, lineWidth * 2, lineWidth * 2);
                            break;
                    }
                }
                Content.Stroke();
            }
        }
    }
}
