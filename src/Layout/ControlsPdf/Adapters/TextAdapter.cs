using System;
using System.Drawing;
using System.Linq;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.ControlsPdf.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using HorizontalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment;
using VerticalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Rectangle = iTextSharp.text.Rectangle;

namespace PritaNor.Blaise.Layout.ControlsPdf.Adapters
{
	/// <summary>
	/// Adapts rich text definitions to text field definitions in PDF documents.
	/// </summary>
	public class TextAdapter
	{
		/// <summary>
		/// Prevents the class from being constructed from the outside.
		/// </summary>
		protected TextAdapter()
		{

		}

		// ReSharper disable once ObjectCreationAsStatement
		static TextAdapter() { Instance = new TextAdapter(); }

		/// <summary>
		/// Gets or sets the default instance of the text adapter.
		/// </summary>
		public static TextAdapter Instance { get; protected set; }

		/// <summary>
        /// Creates an itextsharp phrase containing the formatted rich text definition.
		/// </summary>
        /// <param name="text">The rich text definition.</param>
		/// <returns>The phrase.</returns>
        public virtual Phrase CreatePhrase(IRichText text, IFontInfo controlFont, PdfCreator creator)
		{
			// A null text, or null elements, yields an empty phrase and no exception.
			var container = new Phrase();

			if (text == null)
			{
				return container;
			}

			var elements = text.GetTextElements();

			if (elements == null)
			{
				return container;
			}

            foreach (var element in elements)
            {
                // Elements that are not paragraphs are dropped without any output.
                if (element is IParagraph)
                {
                    var paragraph = (IParagraph)element;
                    if (paragraph.GetRuns() != null)
                    {
                        foreach (var run in paragraph.GetRuns())
                        {
                            // A font selector is built per run, with run settings overriding the
                            // control font.
                            var fontSelector = FontAdapter.Instance.GetFontSelector(CombineFonts(controlFont, run.GetFont()));

                            Phrase runPhrase = new Phrase();
                            var runElements = run.GetElements();
                            if (runElements != null)
                            {
                                foreach (var runElement in runElements)
                                {
                                    if (runElement is ITextElement)
                                    {
                                        new PdfTextElement(runElement as ITextElement, fontSelector, creator).AppendElement(runPhrase);
                                    }
                                    else if (runElement is IImageElement)
                                    {
                                        new PdfImageElement(runElement as IImageElement, creator).AppendElement(runPhrase);
                                    }
                                    else if (runElement is IVideoElement || runElement is IAudioElement)
                                    {
                                        //do nothing. Video and audio is not supported
                                    }
                                    else if (runElement is IHyperlinkElement)
                                    {
                                        var hyperlink = new PdfHyperlinkElement(runElement as IHyperlinkElement, creator);
                                        hyperlink.AppendElement(runPhrase);
                                    }
                                    else if (runElement is IButtonElement)
                                    {
                                        var button = new PdfButtonElement(runElement as IButtonElement, fontSelector, creator);
                                        button.AppendElement(runPhrase);
                                    }
                                    else
                                    {
                                        // Unknown element types are written into the PDF as their
                                        // type name in angle brackets, so they stay visible.
                                        runPhrase.Add(new Chunk(" <<" + runElement.GetType() + ">> ", runPhrase.Font));
                                    }
                                }
                            }

                            container.Add(runPhrase);
                        }
                    }

                    // Every paragraph ends with a newline, including the last one, so text gains a
                    // trailing empty line.
                    container.Add(new Chunk("\n", container.Font));
                }
            }

            return container;
		}

        /// <summary>
        /// Control font values are applied first and run values second, so non-null run values win.
        /// </summary>
        public IFontInfo CombineFonts(IFontInfo controlFont, IFontInfo runFont)
        {
            FontInfo font = new FontInfo();
            ApplyFont(font, controlFont);
            ApplyFont(font, runFont);

            return font;
        }

        private void ApplyFont(FontInfo font, IFontInfo fontToApply)
        {
            if (fontToApply == null)
                return;

            // Empty family names do not override, so an empty run family keeps the control family.
            if (fontToApply.GetFamily() != null && !string.IsNullOrEmpty(fontToApply.GetFamily()))
                font.Family = fontToApply.GetFamily();

            //bold

            if (fontToApply.GetBold() != null)
            {
                if (fontToApply.GetBold() != null)
                {
                    font.Bold = (bool)fontToApply.GetBold();
                }
            }

            if (fontToApply.GetItalic() != null)
            {
                if (fontToApply.GetItalic() != null)
                {
                    font.Italic = (bool)fontToApply.GetItalic();
                }
            }
            if (fontToApply.GetUnderline() != null)
            {
                if (fontToApply.GetUnderline() != null)
                {
                    font.Underline = (bool)fontToApply.GetUnderline();
                }
            }

            if (fontToApply.GetColor() != null)
            {
                var cColor = fontToApply.GetColor();
                font.Color = new PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.Color() { A = cColor.A, R = cColor.R, G = cColor.G, B = cColor.B};
            }

            if (fontToApply.GetSize() != null)
            {
               // Sizes are truncated to int, and zero or negative sizes are ignored.
               if ((int)fontToApply.GetSize() > 0)
                    font.Size = (int)fontToApply.GetSize();
            }
        }

		/// <summary>
		/// Renders the specified phrase/chunk within the specified rectangle.
		/// </summary>
		/// <param name="canvas">The canvas.</param>
		/// <param name="rect">The rectangle.</param>
		/// <param name="p">The phrase to render.</param>
		/// <param name="horizontalAlignment">The horizontal alignment.</param>
		/// <param name="simulate">if set to <c>true</c> the simulate.</param>
		/// <param name="ltr">if set to <c>true</c> the ltr.</param>
		/// <returns></returns>
		public float RenderTextColumn(PdfContentByte canvas, Rectangle rect, Phrase p, int horizontalAlignment, bool simulate, bool ltr)
		{
			var ct = new ColumnText(canvas);
			// Leading is 1x the font size with no fixed part, so line height follows the largest
			// font in each line.
			ct.SetLeading(0, 1f);
			ct.SetSimpleColumn(rect.Left, rect.Bottom, rect.Right, rect.Top);
			ct.SetText(p);
			ct.Alignment = horizontalAlignment;
			if (!ltr) ct.RunDirection = PdfWriter.RUN_DIRECTION_RTL;
			// With simulate true nothing is drawn, but YLine still reports where the text would
			// end.
			ct.Go(simulate);
			// YLine is the y coordinate below the last line, not a height.
			return ct.YLine;
		}

		/// <summary>
		/// Renders text aligned to a boundingbox.
		/// </summary>
		/// <param name="canvas">The canvas.</param>
		/// <param name="phrase">The chunk.</param>
		/// <param name="container">The container (boundingbox).</param>
		/// <param name="alignHorizontal">The horizontal alignment.</param>
		/// <param name="alignVertical">The vertical alignment.</param>
		/// <param name="ltr">if set to <c>true</c> [LTR].</param>
		public virtual void RenderTextAligned(PdfContentByte canvas, Phrase phrase, Rectangle container, HorizontalAlignment alignHorizontal, VerticalAlignment alignVertical, bool ltr)
		{
			//this shows how to get the height occupied by the phrases:
			float fixedheight = RenderTextColumn(canvas, container, phrase, AlignmentAdapter.Instance.Convert(alignHorizontal), true, ltr);

			// For alignment values other than Middle, Top or Bottom, the full container is used
			// unchanged.
			var rectangle = new Rectangle(container);

			// Example: Top 500 and a simulated end of 440 give 60 units of text height.
			float totalHeight = container.Top - fixedheight;

			//render the actual text within the container. Apply vertical padding using rectangle
			if (alignVertical == VerticalAlignment.Center)
			{
				// The rectangle is recentered around the text height. If the text overflows the
				// container, totalHeight exceeds Height and the rectangle grows beyond it.
				rectangle = new Rectangle(container.Left, container.Bottom + (container.Height - totalHeight) / 2, container.Right, container.Top - (fixedheight - container.Bottom) / 2);
			}
			else if (alignVertical == VerticalAlignment.Top)
			{
				rectangle = new Rectangle(container.Left, container.Top - totalHeight, container.Right, container.Top);
			}
			else if (alignVertical == VerticalAlignment.Bottom)
			{
				rectangle = new Rectangle(container.Left, container.Bottom, container.Right, container.Bottom + totalHeight);
			}

			// The same phrase object is laid out twice, once to measure and once to draw.
			RenderTextColumn(canvas, rectangle, phrase, AlignmentAdapter.Instance.Convert(alignHorizontal), false, ltr);
		}

		/// <summary>
		/// Calculates the dimensions of the specified text with specified font properties.
		/// </summary>
		/// <param name="canvas">The pdf text content canvas.</param>
		/// <param name="text">The text.</param>
		/// <param name="font">The font properties.</param>
		/// <returns>A size object which defines the dimensions.</returns>
		public virtual System.Drawing.SizeF CalculateTextDimensions(PdfContentByte canvas, string text, IFontInfo font)
		{
			if (text == null)
			{
				return new System.Drawing.SizeF();
			}

            var iFont = FontAdapter.Instance.Convert(font);
            var bf = iFont.BaseFont;
            if (bf == null)
            {
                bf = FontAdapter.Instance.GetFallbackFont().BaseFont;
            }

            // 10 points are added to the width as slack, so the measured width is always larger
            // than the glyph advance.
            float width = bf.GetWidthPoint(text, iFont.Size) + 10;
				
			//calculate text height. 1 text will be formatted in 1 column in the specified width and height
			var table = new PdfPTable(1);
			table.SetTotalWidth(new[] 
			{
				width
			});

			// Zero padding and border keep the measured height equal to the text block alone.
			var textCell = new PdfPCell { Padding = 0, BorderWidth = 0 };
            
			textCell.AddElement(new Phrase(text, iFont));
			table.AddCell(textCell);
		    float height = CalculatePdfPTableHeight(table);

			return new SizeF(width, height);
		}

		/// <summary>
		/// Worked example: a box from 10 to 110 gives an input area from 12 to 108. A box narrower
		/// than 4 inverts.
		/// </summary>
		public Rectangle GetInputTextRectangle(iTextSharp.text.Rectangle boundingBox)
		{
			var input = new Rectangle(boundingBox);
			input.Left = input.Left + 2;
			input.Right = input.Right - 2;
			return input;
		}

		/// <summary>
		/// Calculates the height of the specified table.
		/// </summary>
		/// <param name="table">The table.</param>
		/// <returns></returns>
		private float CalculatePdfPTableHeight(PdfPTable table)
		{
			using (var outStream = new System.IO.MemoryStream())
			{
				var doc = new Document(PageSize.A4);
				var writer = PdfWriter.GetInstance(doc, outStream);
				doc.Open();

				// TotalHeight is only reliable after rows are laid out, so the table is written to
				// a throwaway A4 document first.
				table.WriteSelectedRows(0, table.Rows.Count, 0, 0, writer.DirectContent);

				doc.Close();
				return (table.TotalHeight);
			}
		}

	}
}
