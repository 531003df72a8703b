using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using System.Linq;
using iTextSharp.text.pdf;
using Font = iTextSharp.text.Font;
using FontSelector = iTextSharp.text.pdf.FontSelector;
using Color = iTextSharp.text.BaseColor;
using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.ControlResources;
using System.Diagnostics;

namespace PritaNor.Blaise.Layout.ControlsPdf.Adapters
{
	/// <summary>
	/// Adapts font definitions from the framework to font definitions in PDF documents.
	/// </summary>
	public class FontAdapter
	{
		public string FallbackFontFamily { get; private set; }
		/// <summary>
		/// Custom fonts are keyed by exact name. The first registration of a name wins and later
		/// ones are ignored.
		/// </summary>
		private Dictionary<string, Font> _customFonts = new Dictionary<string, Font>();

        /// <summary>
        /// Initializes a new instance of the FontAdapter class.
        /// </summary>
        protected FontAdapter()
        {
            // All system font directories are scanned once, when the shared instance is built in
            // the static constructor.
            FontFactory.RegisterDirectories();
            //When the Identity-H fallback is used we get rectangles printed for foreign characters
            FallbackFontFamily = "droid serif"; 
		}

        // ReSharper disable once ObjectCreationAsStatement
		static FontAdapter() { Instance = new FontAdapter(); }

		/// <summary>
		/// Gets or sets the default instance of the current font adapter.
		/// </summary>
		public static FontAdapter Instance { get; protected set; }

		/// <summary>
		/// Converts a framework font definition to an itextsharp font definition.
		/// </summary>
		/// <param name="font">The framework font definition.</param>
		/// <returns>The corresponding itextsharp font definition.</returns>
		public virtual Font Convert(IFontInfo font)
		{
            if (font == null)
            {
                // A null font info skips all styling and returns the fallback font with its
                // defaults.
                return GetFallbackFont();
            }

			var family = string.Empty;
			if (font.GetFamily() != null)
			{
				family = font.GetFamily();
			}

			var color = font.GetColor();
			Color iColor = Color.Black;

			if (color != null)
			{
				iColor = ColorAdapter.Instance.ConvertColor(color);
			}

            // The size is truncated to an int, so a size of 10.5 becomes 10. A missing or
            // non-positive size gives 12.
            var size = 12;

            if (font.GetSize() != null && font.GetSize() > 0)
                size = (int)font.GetSize();

			var style = 0;
            if (font.GetBold() != null)
            {
                if ((bool)font.GetBold())
                {
                    style |= Font.BOLD;
                }
            }
            if (font.GetItalic() != null)
            {
                if ((bool)font.GetItalic())
                {
                    style |= Font.ITALIC;
                }
            }
            if (font.GetUnderline() != null)
            {
                if ((bool)font.GetUnderline())
                {
                    style |= Font.UNDERLINE;
                }
            }

			//gets the custom font or the FontFactory font
			Font iFont = null;
			try
			{
				// Custom fonts take precedence over FontFactory fonts with the same family name.
				if (HasCustomFont(family))
					iFont = new Font(_customFonts[family]);
				else
					iFont = FontFactory.GetFont(family);
			}
			catch (DocumentException)
			{
				//no error handling or logging: the fallback font is used, as below for a font without BaseFont
				iFont = GetFallbackFont();
			}

			if (iFont != null)
			{
				// FontFactory can return a font with no BaseFont for an unknown family. Such a
				// font is swapped for the fallback before styling.
				if (iFont.BaseFont == null)
				{
					iFont = GetFallbackFont();
				}
				// These setters change the Font object itself. For a custom font, that is a copy of
				// the cached dictionary entry, so earlier results keep their styling.
				iFont.Size = size;
				iFont.SetStyle(style);
				iFont.SetColor(iColor.R, iColor.G, iColor.B);
			}
		
			return iFont;
		}
		public virtual void AddFontFile(string filePath)
		{
			FontFactory.Register(filePath);
		}
		public virtual int AddFontDirectory(string folder, bool includeSubdirectories)
		{
			return FontFactory.RegisterDirectory(folder, includeSubdirectories);
		}

		/// <summary>
		/// Gets a font selector for the specified font info.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <returns>The font selector.</returns>
		public virtual FontSelector GetFontSelector(IFontInfo font)
		{
			var fs = new FontSelector();
			var fnt = this.Convert(font);
			if (fnt.BaseFont != null)
				fs.AddFont(fnt);

			// Identity-H encoding on the second selector font covers characters the first font
			// cannot encode.
			var fontFallback = FontFactory.GetFont("droid serif", "Identity-H");
			if (fontFallback.BaseFont != null)
				fs.AddFont(fontFallback);

			return fs;
		}

		/// <summary>
		/// Retrieves the fallback font.
		/// </summary>
		/// <returns>The font.</returns>
		public virtual Font GetFallbackFont()
		{
            Font font = FontFactory.GetFont(FallbackFontFamily);
            if (font.BaseFont == null)
            {
                // If the preferred fallback family is not installed, the first registered family
                // that yields a BaseFont is used. The result can still lack a BaseFont if none
                // qualifies.
                foreach (var registeredFamily in FontFactory.RegisteredFamilies)
                {
                   
                   font = FontFactory.GetFont(registeredFamily.ToString());
                    if (font.BaseFont != null)
                    {
                        break;
                    }
                }
            }
            return font;
		}

        public virtual void AddCustomFont(string name, string extension, byte[] fontBytes)
        {
            Font customFont = null;

            try
            {
                // The embedded flag and fontBytes let the font be built from memory, not from a
                // file path. Any failure is only traced.
                customFont = new Font(BaseFont.CreateFont(name + extension, "Identity-H", true, true, fontBytes, null));
            }
            catch (Exception ex)
            {
                Trace.Write("Error while adding custom font to pdf FontAdapter:" + ex.ToString());
            }

            // A duplicate name or a failed load leaves the dictionary unchanged.
            if (!_customFonts.ContainsKey(name) && customFont != null)
                _customFonts.Add(name, customFont);

        }

        /// <summary>
        /// Returns true if the font is a custom embedded font
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual bool HasCustomFont(string name)
        {
             return _customFonts.ContainsKey(name);
        }
    }
}
