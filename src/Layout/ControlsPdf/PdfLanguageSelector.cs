/*
 * Draws a language selector as a light-gray box with a dark-gray border and a small V-shaped mark
 * near its right edge, with the current language written inside. The language text comes from the
 * page state: the entry in the language list whose name matches the current language name, shown
 * by its description or else its name. The intrinsic width is that text's width plus 16 points,
 * which leaves room for the mark.
 */
using System;
using System.Linq;
using System.Text;

using iTextSharp.text;
using iTextSharp.text.pdf;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using System.Drawing;

// extensions
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;

using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class representing Language Control in PDF.
    /// </summary>
    public class PdfLanguageSelector : PdfBaseControl<ILanguageSelector>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of PdfLanguageSelector.
        /// </summary>
        public PdfLanguageSelector(ILanguageSelector control, PdfCreator pdfCreator)
            : base(control, pdfCreator)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Override to add 16 to the width of the control to make room for the little square box.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            SizeF size = TextAdapter.CalculateTextDimensions(Content, this.SelectedLanguage, Control.Font);
            size.Width += 16;
            return size;
        }

        /// <summary>
        /// The rectangle path is shared by the background and the border; each caller fills or
        /// strokes it.
        /// </summary>
        public override void DrawPath()
        {
            Content.NewPath();

            Content.Rectangle(
                this.BoundingBox.Left,
                this.BoundingBox.Bottom,
                this.BoundingBox.Width,
                this.BoundingBox.Height);

            Content.ClosePath();
        }

        public override void RenderBackground()
        {
            DrawPath();
            Content.SetColorFill(ColorAdapter.WpfLightGray);
            Content.Fill();
        }

        public override void RenderBorder()
        {
            DrawPath();
            Content.SetLineWidth(1);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();

            // A fresh path is started so the rectangle is not stroked again at the 2-point width
            // used for the mark.
            Content.NewPath();

            Content.SetLineWidth(2);

            // The mark runs from 12 points inside the right edge down to its tip and back up.
            // Example: Right 200 and vertical center 50 give the points (188, 52), (191, 49) and
            // (194, 52), a V that points down because PDF y grows upward.
            Content.MoveTo(
                this.BoundingBox.Right - 12,
                    this.BoundingBox.VerticalCenter() + 2);
            
            Content.LineTo(
                this.BoundingBox.Right - 9,
                    this.BoundingBox.VerticalCenter() - 1);

            Content.LineTo(
                this.BoundingBox.Right - 6,
                    this.BoundingBox.VerticalCenter() + 2);

            Content.Stroke();
        }

        /// <summary>
        /// Returns true only when a language text was actually drawn. The text is left-aligned and
        /// vertically centered in the full bounding box.
        /// </summary>
        public override bool RenderUserValue()
        {
            bool rendered = false;

            string selectedText = SelectedLanguage;

            if (!string.IsNullOrEmpty(selectedText))
            {
                Phrase textToShow = new Phrase(selectedText, FontAdapter.Convert(Control.Font));

                TextAdapter.RenderTextAligned(
                    Content,
                    textToShow,
                    this.BoundingBox,
                    HorizontalAlignment.Left,
                    VerticalAlignment.Center,
                    PdfCreator.Settings.LeftToRight);

                rendered = true;
            }

            return rendered;
        }

        /// <summary>
        /// It is possible that there is no language selected thus returning a empty string
        /// no other value should be selected.
        /// </summary>
        public virtual string SelectedLanguage
        {
            get
            {
                string selectedLanguage = string.Empty;

                // Without a page or its layout state there is no current language, so the empty
                // string is returned.
                if (Page == null || Page.State == null || Page.State.LayoutModelState == null)
                {
                    return selectedLanguage;
                }

                // The first entry whose name equals the current language name is used.
                var language = Page.State.LayoutModelState.LanguageInfo.FirstOrDefault(
                    lang => lang.Name == Page.State.LayoutModelState.LanguageName);

                if (language != null)
                {
                    // The description is preferred, the name is the fallback, and the result stays
                    // empty when both are empty.
                    if (!string.IsNullOrEmpty(language.Description))
                    {
                        selectedLanguage = language.Description;
                    }
                    else if (!string.IsNullOrEmpty(language.Name))
                    {
                        selectedLanguage = language.Name;
                    }
                }

                return selectedLanguage;
            }
        }
        #endregion
    }
}
