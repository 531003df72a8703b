/*
 * Appends an inline image from the creator's media cache to a phrase being built from text markup.
 * Width and height come from the element's strings; a missing or non-positive value falls back to
 * the image's own size. MediaAdapter then produces the image for that box using the element's
 * stretch mode.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Stretch = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Stretch;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;


namespace PritaNor.Blaise.Layout.ControlsPdf.TextMarkup
{
    public class PdfImageElement : PdfBaseElement<IImageElement>
    {
        public PdfImageElement(IImageElement element, PdfCreator creator) : base(element, creator) { }

        public override void AppendElement(Phrase currentPhrase)
        {
            float width=0;
            float height=0;
            // TryParse leaves 0 on failure, e.g. for an empty or non-numeric string, which the
            // fallback below treats as unset; the current culture is used for parsing.
            float.TryParse(this.Element.Width, out width);
            float.TryParse(this.Element.Height, out height);

            // Nothing is appended when the source isn't cached or its data is empty, so such an
            // image is simply left out.
            if (PdfCreator.MediaCache.ContainsKey(this.Element.Source))
            {
                var medium = PdfCreator.MediaCache[this.Element.Source] as ImageMedium;
                if (medium != null && medium.Data != null && medium.Data.Length > 0)
                {
                    var hasStretch = this.Element as IHasStretch;
                    Stretch stretch = Stretch.None;
                    if (hasStretch != null)
                    {
                        stretch = hasStretch.Stretch;
                    }

                    if ((width <= 0) || (height <= 0))
                    {
                        // The original is decoded only when a dimension is missing, e.g. width 100
                        // and no height gives 100 by the image's own height.
                        var originalImage = Image.GetInstance(medium.Data);
                        if (width <= 0)
                        {
                            width = originalImage.Width;
                        }
                        if (height <= 0)
                        {
                            height = originalImage.Height;
                        }
                    }

                    var environment = new Rectangle(0, 0, width, height);
                    // The final true lets iTextSharp change the line leading so the image fits on
                    // its line.
                    var chunk = new Chunk(MediaAdapter.Instance.GetImage(medium, stretch, environment), 0, 0, true);
                    currentPhrase.Add(chunk);
                }
            }
        }
    }
}
