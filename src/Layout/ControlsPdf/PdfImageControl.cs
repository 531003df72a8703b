using iTextSharp.text;
using iTextSharp.text.pdf;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Stretch = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Stretch;

using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Events;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class representing Image control in PDF.
    /// </summary>
    public class PdfImageControl : PdfBaseControl<IImageControl>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfImageControl.
        /// </summary>
        public PdfImageControl(IImageControl control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Render the image.
        /// </summary>
        /// <param name="callEventHandlers">
        /// Should the eventhandlers for this rendering be called?
        /// </param>
        public override void Render(bool callEventHandlers = true)
        {
            RenderEventArgs renderArgs = new RenderEventArgs();
            // Start and complete events are raised here when callEventHandlers asks for them;
            // the base render is told not to raise them.
            if (callEventHandlers)
                OnRenderStart(renderArgs);

            // Handled by base class
            base.Render(false);

            Content.SaveState();

            PdfGState opacity = new PdfGState();
            // Opacity is applied only below 1, and then to the fill only; a fully opaque image
            // keeps the default graphics state.
            if ((this.Control is IHasOpacity))
            {
                float opacityValue = (float)(this.Control as IHasOpacity).Opacity;
                if (opacityValue < 1)
                {
                    opacity.FillOpacity = opacityValue;
                    Content.SetGState(opacity);
                }
            }

            // Uniform stretch is used unless the control defines its own.
            Stretch stretch = Stretch.Uniform;
            if (this.Control is IHasStretch)
            {
                 stretch = (this.Control as IHasStretch).Stretch;
            }

            ImageMedium imageMedium = GetImageMedium();
            // An image is added only when the cache holds non-empty data for the source; otherwise
            // the box stays empty.
            if (imageMedium != null && imageMedium.Data != null && imageMedium.Data.Length > 0)
            {
                iTextSharp.text.Image image = MediaAdapter.Instance.GetImage(imageMedium, stretch, BoundingBox);

                Content.AddImage(image);
            }

            Content.RestoreState();

            if (callEventHandlers)
                OnRenderComplete(renderArgs);
        }

        /// <summary>
        /// Creates an ImageMedium of the Control.
        /// </summary>
        /// <returns></returns>
        private ImageMedium GetImageMedium()
        {
            var hasSource = this.Control as IHasSource;
            if (hasSource != null)
            {
                // Images come only from the creator's media cache keyed by source; a missing key
                // or a non-image medium gives null.
                if (PdfCreator.MediaCache.ContainsKey(hasSource.Source))
                {
                    var medium = PdfCreator.MediaCache[hasSource.Source];
                    if (medium is ImageMedium)
                    {
                        return medium as ImageMedium;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calculate the size of the control.
        /// </summary>
        public override System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            // Image will be exactly at requested size.

            ImageMedium image = GetImageMedium();
            // Without a cached image the intrinsic size is 0 by 0.
            System.Drawing.SizeF size = new System.Drawing.SizeF();

            if (image != null)
            {
                size = MediaAdapter.Instance.GetImageSize(image);
            }
            return size;
        }

        #endregion
    }
}
