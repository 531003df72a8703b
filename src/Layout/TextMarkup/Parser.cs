/*
 * Turns a markup string into a list of rich text elements. It scans the string one character at a
 * time and hands text, escapes and tags to a TextParameters object, which builds runs, paragraphs
 * and tables. Parse drives the scan and sorts tags into two kinds. Stand-alone tags act at once.
 * Paired tags either open and close structures such as paragraphs, tables and hyperlinks, or push
 * and pop entries on the TextParameters format stack. The parser's font table is passed to every
 * TextParameters it creates, so its named styles work both as extra tag names and as formatting
 * for built-in tags, and subclasses can size images and videos through two virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    public class Parser
    {
        /// <summary>
        /// Named font styles, looked up by tag name. The switch statements that recognise built-in
        /// tag names compare case-sensitively, so a name that differs only in case from a built-in
        /// tag is matched only through a style or colour of that name.
        /// </summary>
        private IDictionary<string, StyleableFontDefinition> _fontDefinitions;
        private HorizontalAlignment _alignment;

        public Parser()
        {
            // OrdinalIgnoreCase makes "Heading" and "heading" the same key, both for lookups here
            // and inside TextParameters.
            _fontDefinitions = new Dictionary<string, StyleableFontDefinition>(StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>
        /// The getter returns the live dictionary, so callers can add styles in place. The setter
        /// ignores null, which keeps the TryGetValue calls in IsRealTag and processOpeningtagEx
        /// from running on a null table. A replacement dictionary keeps its own comparer, so
        /// case-insensitive lookup holds only if that dictionary provides it.
        /// </summary>
        public IDictionary<string, StyleableFontDefinition> Fonts 
        {
            get
            {
                return _fontDefinitions;
            }
            set
            {
                if (value != null)
                {
                    _fontDefinitions = value;
                }
            }
        }
        public HorizontalAlignment Alignment 
        {
            get
            {
                return _alignment;
            }
            set
            {
                _alignment = value;
            }
        }

        /// <summary>
        /// Builds a short-lived TextParameters from the shared font table and the given family
        /// names and lets it resolve the base font definition; no markup is parsed.
        /// </summary>
        public StyleableFontDefinition GetFont(IEnumerable<string> fontNames)
        {
            var textParameters = new TextParameters {FontDefinitions = Fonts, BasicFontNames = fontNames};
            return textParameters.GetBasicFontDefinition();
        }

        /// <summary>
        /// Same setup as GetFont, but asks TextParameters for the watermark definition instead of
        /// the base one.
        /// </summary>
        public StyleableFontDefinition GetWatermarkFont(IEnumerable<string> fontNames)
        {
            var textParameters = new TextParameters {FontDefinitions = Fonts, BasicFontNames = fontNames};
            return textParameters.GetWatermarkFontDefinition();
        }

        /// <summary>
        /// Returns the text inside the first pair of braces, or an empty string for null input, no
        /// braces or empty braces. Only letters, digits and underscore may appear between the
        /// braces, so "{title}" gives "title" and "x{a_1}y{b}" gives "a_1", while "{my key}" has no
        /// match and gives "".
        /// </summary>
        private string GetStyleKey(string s)
        {
            var result = string.Empty;

            if (s != null)
            {
                var m = new Regex("{(?<stylekey>[a-zA-Z0-9_]*?)}").Matches(s);
                if (m.Count > 0)
                {
                    result = m[0].Groups["stylekey"].Value;
                }
            }
            return result;
        }

        /// <summary>
        /// A value counts as a style reference only when it holds a non-empty "{key}"; "{}" or "{a
        /// b}" is treated as a plain value and parsed as such.
        /// </summary>
        private bool IsStyleReference(string s)
        {
            return !string.IsNullOrEmpty(GetStyleKey(s));
        }

        /// <summary>
        /// Convenience overload that wraps the single font name in a one-element list and forwards
        /// to the main overload.
        /// </summary>
        public bool Parse(string s, string fontName, HorizontalAlignment alignment, out List<RichTextElement> richTextElements, out int maxTabCount)
        {
            var names = s;
            var font  = new List<string>() {fontName};

            return Parse(names, font, alignment, out richTextElements, out maxTabCount);
        }

        /// <summary>
        /// Walks s once with index i. Escapes, plain characters and rejected tags advance i step by
        /// step, whitespace runs are consumed whole, and an accepted tag makes i jump to the end
        /// index that GetTag reported. For null or empty s the loop is skipped, but the final
        /// CloseParagraph still runs, so the outputs come from an empty TextParameters. The method
        /// always returns true and delivers its results through the two out parameters.
        /// </summary>
        public bool Parse(string s, IEnumerable<string> fontNames, HorizontalAlignment alignment, out List<RichTextElement> richTextElements, out int maxTabCount)
        {
            // TextParameters holds all per-call state: current run and paragraph, format stack,
            // expected end tag and tab counts. Each Parse therefore starts fresh, and only the
            // font table is shared between calls.
            var textParameters = new TextParameters {FontDefinitions = Fonts};

            if (!string.IsNullOrEmpty(s))
            {
                var i = 0;
                while (i < s.Length)
                {
                    var c = s[i];

                    // Backslash escape: the next character is taken literally, so "\<b>" prints
                    // "<b>" as text instead of opening bold. An escaped whitespace character of
                    // any kind becomes one ordinary space, and a backslash at the very end of s is
                    // dropped.
                    if (c == '\\')
                    {
                        i++; // skip the \
                        if (i < s.Length)
                        {
                            c = s[i];
                            if (char.IsWhiteSpace(c))
                            {
                                textParameters.AddLiteral(" ");
                            }
                            else
                            {
                                textParameters.AddLiteral(c);
                            }
                            i++; // skip the character
                        }
                    }
                    else
                    if (c == '<')
                    {
                        // we're opening a tag
                        string tag;
                        // GetTag starts reading just after the '<' and updates i1 by reference. i
                        // itself moves only once the tag has also passed IsValidTag, so a rejected
                        // tag leaves i on the '<'.
                        var i1 = i + 1;
                        var isTag = RichTextTags.GetTag(s, ref i1, out tag);
                        if (isTag)
                        {
                            string name;
                            Dictionary<string, string> attributes;
                            bool isOpeningtag;
                            bool isClosingtag;
                            // Validation receives the expected end tag, so while a hyperlink is
                            // open other tags can be refused here and fall to the else branch
                            // below.
                            if (RichTextTags.IsValidTag(tag, textParameters.ExpectedEndTag, out name, out attributes, out isOpeningtag, out isClosingtag))
                            {
                                // Opening tag: stand-alone names are checked first, then paired
                                // names. A valid tag whose name is neither is still consumed by i
                                // = i1 and produces nothing.
                                if (isOpeningtag && !isClosingtag)
                                {
                                    // opening tag
                                    if (IsStandAloneTag(name))
                                    {
                                        processStandAloneTag(name, attributes, textParameters);
                                    }
                                    else
                                    if (IsRealTag(name))
                                    {
                                        processOpeningTag(name, attributes, textParameters);
                                    }
                                }
                                else
                                if (isOpeningtag && isClosingtag)
                                {
                                    // standalone
                                    if (IsStandAloneTag(name))
                                    {
                                        processStandAloneTag(name, attributes, textParameters);
                                    }
                                    else
                                    if (IsRealTag(name))
                                    {
                                        processOpeningTag(name, attributes, textParameters);
                                        processClosingTag(name, attributes, textParameters);
                                    }
                                }
                                else
                                if (!isOpeningtag && isClosingtag)
                                {
                                    // closing tag
                                    if (IsRealTag(name))
                                    {
                                        processClosingTag(name, attributes, textParameters);
                                    }
                                }
                                i = i1;
                            }
                            else
                            {
                                // Invalid tag: only the '<' is emitted and i moves by one, so the
                                // tag's remaining characters are scanned again as ordinary text.
                                textParameters.AddLiteral(c);
                                i++;
                            }
                        }
                        else
                        {
                            // No tag shape could be read at all, so the '<' is plain text.
                            textParameters.AddLiteral(c);
                            i++;
                        }
                    }
                    else
                    if (char.IsWhiteSpace(c))
                    {
                        // A whitespace run collapses to at most one space, and only actual ' '
                        // characters are counted. The space is emitted if the paragraph already
                        // has runs, the current run has elements, or the run held at least one '
                        // '. So "  x" with nothing before it still gets one leading space, while
                        // "\n\tx" in the same spot gets none.
                        var spaces = 0;
                        while (i < s.Length && Char.IsWhiteSpace(s, i))
                        {
                            if (s[i] == ' ')
                            {
                                spaces++;
                            }
                            i++;
                        }
                        if (textParameters.CurrentParagraph.Runs.Count > 0 || textParameters.CurrentRun.Elements.Count > 0 || spaces > 0)
                        {
                            textParameters.AddLiteral(' ');
                        }
                    }
                    else
                    {
                        textParameters.AddLiteral(c);
                        i++;
                    }
                }
            }
            // Flushes any pending text into a last paragraph; false means no empty trailing
            // paragraph is forced.
            textParameters.CloseParagraph(false);

            // MaxTabCount is read from TextParameters after the final close, so it reflects every
            // tab tag in the input.
            richTextElements = textParameters.RichTextElements;
            maxTabCount      = textParameters.MaxTabCount;
            return true;
        }

        /// <summary>
        /// Tags that take effect at once and never enclose text; br and newline are synonyms.
        /// Matching is exact and case-sensitive.
        /// </summary>
        private bool IsStandAloneTag(string identifier)
        {
            switch (identifier)
            {
                case "audio":
                case "br" :
                case "button" :
                case "center" :
                case "ellipse" :
                case "img" :
                case "left" :
                case "line" :
                case "newline":
                case "rectangle":
                case "right" :
                case "space" :
                case "tab" :
                case "text" :
                case "video" :
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Tags that enclose text. The fixed structural and formatting names are checked first,
        /// then any name Colors.ConvertToColor recognises, then any style in the font table.
        /// </summary>
        private bool IsRealTag(string identifier)
        {
            switch (identifier)
            {
                case "b":
                case "bold" :
                case "cell" :
                case "column" :
                case "font" :
                case "h1" :
                case "h2" :
                case "h3" :
                case "h4" :
                case "h5" :
                case "h6" :
                case "hyperlink" :
                case "i" :
                case "italic" :
                case "p" :
                case "row" :
                case "table" :
                case "u" :
                case "underline" :
                    return true;
            }
            // Colour names count as paired tags, so a recognised colour opens text in that colour
            // until its closing tag.
            var c = Colors.ConvertToColor(identifier);
            if (c.HasValue)
                return true;
            
            StyleableFontDefinition m;
            // Named styles are tags too; with the default comparer their case does not matter.
            if (_fontDefinitions.TryGetValue(identifier, out m))
                return true;

            return false;
        }
        /// <summary>
        /// Every name accepted by IsStandAloneTag has a case here. Button also receives its own
        /// name so it can push and pop formatting under that name.
        /// </summary>
        private void processStandAloneTag(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {
            switch (identifier)
            {
                case "audio" :
                    processAudio(attributes, textParameters);
                    break;
                case  "br" :
                    processNewLine(attributes, textParameters);
                    break;
                case "button" :
                    processButton(identifier, attributes, textParameters);
                    break;
                case "center" :
                    processCenter(attributes, textParameters);
                    break;
                case "ellipse":
                    processEllipse(attributes, textParameters);
                    break;
                case "img" :
                    processImage(attributes, textParameters);
                    break;
                case "left" :
                    processLeft(attributes, textParameters);
                    break;
                case "line":
                    processLine(attributes, textParameters);
                    break;
                case "newline":
                    processNewLine(attributes, textParameters);
                    break;
                case "rectangle":
                    processRectangle(attributes, textParameters);
                    break;
                case "right" :
                    processRight(attributes, textParameters);
                    break;
                case "space" :
                    processSpace(attributes, textParameters);
                    break;
                case "tab" :
                    processTab(attributes, textParameters);
                    break;
                case "text" :
                    processText(attributes, textParameters);
                    break;
                case "video":
                    processVideo(attributes, textParameters);
                    break;
            }
        }
        /// <summary>
        /// Structural paired tags go to dedicated handlers. Everything else, such as b, font, h1 to
        /// h6, i, u, colours and named styles, becomes a format-stack entry.
        /// </summary>
        private void processOpeningTag(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {

            switch (identifier)
            {
                case "cell":
                    processCell(attributes, textParameters);
                    break;
                case "column":
                    processColumn(attributes, textParameters);
                    break;
                case "hyperlink":
                    processHyperlink(identifier, attributes, textParameters);
                    break;
                case "p":
                    processBeginParagraph(attributes, textParameters);
                    break;
                case "table":
                    processTable(attributes, textParameters);
                    break;
                case "row":
                    processRow(attributes, textParameters);
                    break;
                default:
                    processOpeningtagEx(identifier, attributes, textParameters);
                    break;
            }
        }
        private void processOpeningtagEx(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {
            // Closing the current run first keeps the text read so far in the formatting that
            // applied to it, so the new entry affects only what follows.
            textParameters.CloseRun();

            StyleableFontDefinition fontDefinition;
            // A style in the font table takes precedence over the built-in meaning, so a style
            // named "b" or "h1" replaces bold or the heading size entirely.
            if (!_fontDefinitions.TryGetValue(identifier, out fontDefinition))
            {
                switch (identifier)
                {
                    case "b":
                    case "bold":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Bold.SetTypedExplicit(true);
                        break;
                    // The family comes from the first of face, name or family that is present, and
                    // the other two are ignored. Each attribute below follows one pattern: a
                    // "{key}" value is bound to that style key, any other value is parsed, and a
                    // value that throws falls back to SetCurrent.
                    case "font":
                        fontDefinition = new StyleableFontDefinition();
                        if (attributes.ContainsKey("face"))
                        {
                            try
                            {
                                var sFamily = attributes["face"];
                                if (IsStyleReference(sFamily))
                                {
                                    fontDefinition.Family.SetStyle(GetStyleKey(sFamily));
                                }
                                else
                                {
                                    fontDefinition.Family.SetTypedExplicit(sFamily);
                                }
                            }
                            catch
                            {
                                fontDefinition.Family.SetCurrent();
                            }
                        }
                        else
                        if (attributes.ContainsKey("name"))
                        {
                            try
                            {
                                var sFamily = attributes["name"];
                                if (IsStyleReference(sFamily))
                                {
                                    fontDefinition.Family.SetStyle(GetStyleKey(sFamily));
                                }
                                else
                                {
                                    fontDefinition.Family.SetTypedExplicit(sFamily);
                                }
                            }
                            catch
                            {
                                fontDefinition.Family.SetCurrent();
                            }
                        }
                        else
                        if (attributes.ContainsKey("family"))
                        {
                            try
                            {
                                var sFamily = attributes["family"];
                                if (IsStyleReference(sFamily))
                                {
                                    fontDefinition.Family.SetStyle(GetStyleKey(sFamily));
                                }
                                else
                                {
                                    fontDefinition.Family.SetTypedExplicit(sFamily);
                                }
                            }
                            catch
                            {
                                fontDefinition.Family.SetCurrent();
                            }
                        }
                        // Example: size="12" sets 12 explicitly and size="{body}" binds to style
                        // key "body". size="12pt" throws in Int32.Parse, is caught, and leaves
                        // Size.SetCurrent.
                        if (attributes.ContainsKey("size"))
                        {
                            try
                            {
                                var sValue  = attributes["size"];
                                if (IsStyleReference(sValue))
                                {
                                    fontDefinition.Size.SetStyle(GetStyleKey(sValue));
                                }
                                else
                                {
                                    var size =  Int32.Parse(attributes["size"]);
                                    fontDefinition.Size.SetTypedExplicit(size);
                                }
                            }
                            catch
                            {
                                fontDefinition.Size.SetCurrent();
                            }
                        }
                        if (attributes.ContainsKey("color"))
                        {
                            try
                            {
                                var sValue  = attributes["color"];
                                if (IsStyleReference(sValue))
                                {
                                    fontDefinition.Color.SetStyle(GetStyleKey(sValue));
                                }
                                else
                                {
                                    // The converted colour replaces the whole Color property
                                    // rather than being set on the existing one.
                                    var color = Colors.ConvertToBlaiseFontColor(attributes["color"]);
                                    fontDefinition.Color = color;
                                }
                            }
                            catch
                            {
                                fontDefinition.Color.SetCurrent();
                            }
                        }
                        // Boolean.Parse accepts only "true" or "false", ignoring case and
                        // surrounding whitespace, so bold="1" or bold="yes" ends in SetCurrent.
                        if (attributes.ContainsKey("bold"))
                        {
                            try
                            {
                                var sValue = attributes["bold"];
                                if (IsStyleReference(sValue))
                                {
                                    fontDefinition.Bold.SetStyle(GetStyleKey(sValue));
                                }
                                else
                                {
                                    var bold = Boolean.Parse(attributes["bold"]);
                                    fontDefinition.Bold.SetTypedExplicit(bold);
                                }
                            }
                            catch
                            {
                                fontDefinition.Bold.SetCurrent();
                            }
                        }
                        if (attributes.ContainsKey("italic"))
                        {
                            try
                            {
                                var sValue = attributes["italic"];
                                if (IsStyleReference(sValue))
                                {
                                    fontDefinition.Italic.SetStyle(GetStyleKey(sValue));
                                }
                                else
                                {
                                    var italic = Boolean.Parse(attributes["italic"]);
                                    fontDefinition.Italic.SetTypedExplicit(italic);
                                }
                            }
                            catch
                            {
                                fontDefinition.Italic.SetCurrent();
                            }
                        }
                        if (attributes.ContainsKey("underline"))
                        {
                            try
                            {
                                var sValue = attributes["underline"];
                                if (IsStyleReference(sValue))
                                {
                                    fontDefinition.Underline.SetStyle(GetStyleKey(sValue));
                                }
                                else
                                {
                                    var underline = Boolean.Parse(attributes["underline"]);
                                    fontDefinition.Underline.SetTypedExplicit(underline);
                                }
                            }
                            catch
                            {
                                fontDefinition.Underline.SetCurrent();
                            }
                        }
                        break;
                    // Headings set only a point size, stepping from 24 for h1 down to 8 for h6; no
                    // other font property is set.
                    case "h1":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Size.SetTypedExplicit(24);
                        break;
                    case "h2":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Size.SetTypedExplicit(18);
                        break;
                    case "h3":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Size.SetTypedExplicit(14);
                        break;
                    case "h4":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Size.SetTypedExplicit(12);
                        break;
                    case "h5":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Size.SetTypedExplicit(10);
                        break;
                    case "h6":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Size.SetTypedExplicit(8);
                        break;
                    case "i":
                    case "italic":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Italic.SetTypedExplicit(true);
                        break;
                    case "u":
                    case "underline":
                        fontDefinition = new StyleableFontDefinition();
                        fontDefinition.Underline.SetTypedExplicit(true);
                        break;
                    // Reached for colour names, and for hyperlink or button when the font table
                    // has no style of that name. If the name is not a colour either,
                    // fontDefinition stays null.
                    default:
                        var blaiseColor = Colors.ConvertToColor(identifier);
                        if (blaiseColor.HasValue)
                        {
                            fontDefinition = new StyleableFontDefinition();
                            fontDefinition.Color.SetTypedExplicit(blaiseColor.Value);
                        }
                        break;
                }
            }
            // Only a resolved definition is pushed, labelled with the tag name so the matching
            // closing tag can find it. A hyperlink or button with no style or colour of its name
            // pushes nothing, and its closing step then finds nothing to remove.
            if (fontDefinition != null)
            {
                textParameters.FormatStack.Add(new FontInfo{Name = identifier, FontDefinition = fontDefinition});
            }
        }
        /// <summary>
        /// Mirrors processOpeningTag: structural names get their own end handlers, and every other
        /// name pops its format-stack entry.
        /// </summary>
        private void processClosingTag(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {
            switch (identifier)
            {
                case "cell":
                    processEndCell(attributes, textParameters);
                    break;
                case "column":
                    processEndColumn(attributes, textParameters);
                    break;
                case "hyperlink":
                    processEndHyperlink(identifier, attributes, textParameters);
                    break;
                case "p":
                    processEndParagraph(attributes, textParameters);
                    break;
                case "row" :
                    processEndRow(attributes, textParameters);
                    break;
                case "table":
                    processEndTable(attributes, textParameters);
                    break;
                default:
                    processClosingTagEx(identifier, attributes, textParameters);
                    break;
            }
        }
        /// <summary>
        /// Searches the stack from the top for the newest entry with this name and removes only
        /// that one, even if other entries sit above it. So
        /// "&lt;b&gt;x&lt;i&gt;y&lt;/b&gt;z&lt;/i&gt;" leaves z italic but not bold. The name
        /// comparison is exact and case-sensitive. When nothing matches, the current run stays open
        /// and nothing changes.
        /// </summary>
        private void processClosingTagEx(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {
            // find the identifier in the stack
            var i = textParameters.FormatStack.Count - 1;
            var found = false;
            while (i >= 0 && !found)
            {
                if (textParameters.FormatStack[i].Name == identifier)
                {
                    found = true;
                }
                else
                {
                    i--;
                }
            }
            if (found)
            {
                // The run is closed before the entry is removed, so text up to the closing tag
                // keeps that formatting.
                textParameters.CloseRun();
                textParameters.FormatStack.RemoveAt(i);
            }
        }
        /// <summary>
        /// The current paragraph is closed before the level rises, so the level changes only
        /// between paragraphs.
        /// </summary>
        private void processBeginIndent(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseParagraph(false);
            textParameters.IndentLevel++;
        }
        /// <summary>
        /// Zero is a floor: an extra end-indent neither closes the paragraph nor makes the level
        /// negative.
        /// </summary>
        private void processEndIndent(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            if (textParameters.IndentLevel > 0)
            {
                textParameters.CloseParagraph(false);
                textParameters.IndentLevel--;
            }
        }
        /// <summary>
        /// count sets how many forced paragraph closes to make, defaulting to 1. A non-numeric
        /// count keeps 1, and zero or a negative number makes none. Passing true forces a close
        /// even when nothing is pending, so &lt;p count="3"&gt; makes three.
        /// </summary>
        private void processBeginParagraph(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            var count = 1;
            if (attributes != null && attributes.ContainsKey("count"))
            {
                try
                {
                    count = Int32.Parse(attributes["count"]);
                }
                catch
                {
                }
            }
            
            for (var i = 0; i < count; ++i)
            {
                textParameters.CloseParagraph(true);
            }
        }
        private void processEndParagraph(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseParagraph(false); // don't force an empty paragraph
        }
        /// <summary>
        /// Counts the same way as processBeginParagraph: br and newline each force count paragraph
        /// closes, so a break works without any enclosed text.
        /// </summary>
        private void processNewLine(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            var count = 1;
            if (attributes != null && attributes.ContainsKey("count"))
            {
                try
                {
                    count = Int32.Parse(attributes["count"]);
                }
                catch
                {
                }
            }
            
            for (var i = 0; i < count; ++i)
            {
                textParameters.CloseParagraph(true);
            }

        }
        /// <summary>
        /// Adds count spaces in one call. Unlike whitespace in the text, these are never collapsed,
        /// so space count="4" gives four spaces.
        /// </summary>
        private void processSpace(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            var count = 1;
            if (attributes != null && attributes.ContainsKey("count"))
            {
                try
                {
                    count = Int32.Parse(attributes["count"]);
                }
                catch
                {
                }
            }

            textParameters.AddLiteral(' ', count);
        }
        /// <summary>
        /// Adds one tab element carrying the whole count instead of count separate elements, and
        /// TabCount grows by the same amount. Example: tab count="3" adds one element with Count 3
        /// and raises TabCount by 3.
        /// </summary>
        private void processTab(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            var count = 1;
            if (attributes != null && attributes.ContainsKey("count"))
            {
                try
                {
                    count = Int32.Parse(attributes["count"]);
                }
                catch
                {
                }
            }

            textParameters.CurrentRun.AddTab().Count = count;
            textParameters.TabCount += count;

        }
        /// <summary>
        /// Left, center and right all close the open paragraph before switching alignment, so the
        /// alignment change falls between paragraphs rather than inside one.
        /// </summary>
        private void processLeft(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseParagraph(false);
            textParameters.Alignment = HorizontalAlignment.Left;
        }
        private void processCenter(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseParagraph(false);
            textParameters.Alignment = HorizontalAlignment.Center;
        }
        private void processRight(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseParagraph(false);
            textParameters.Alignment = HorizontalAlignment.Right;
        }

        /// <summary>
        /// Adds a system text element identified by key, with optional language and params passed
        /// on as raw strings. A tag without a non-empty key adds nothing.
        /// </summary>
        private void processText(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            var key    = "";
            var lang   = "";
            var sParam = "";
            if (attributes.ContainsKey("key"))
            {
                key = attributes["key"];
            }
            if (attributes.ContainsKey("language"))
            {
                lang = attributes["language"];
            }
            if (attributes.ContainsKey("params"))
            {
                sParam = attributes["params"];
            }

            if (!String.IsNullOrEmpty(key))
            {
                var systemText           = textParameters.CurrentRun.AddSystemText(key);
                systemText.Language      = lang;
                systemText.ParametersAsString = sParam;
            }
        }

        /// <summary>
        /// Table, row and cell tags map one-to-one onto TextParameters calls, which handle the
        /// nesting. A column is declared by its opening tag alone.
        /// </summary>
        private void processTable(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.OpenTable(attributes);
        }
        private void processEndTable(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseTable(true);
        }
        private void processColumn(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.AddColumn(attributes);
        }
        private void processEndColumn(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            // do nothing
        }
        private void processRow(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.AddRow(attributes);
        }
        private void processEndRow(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseRow();
        }
        private void processCell(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.AddCell(attributes);
        }
        private void processEndCell(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CloseCell();
        }

        /// <summary>
        /// As a stand-alone tag, button brackets its own element: formatting for "button" is
        /// pushed, the button is added, and the same entry is popped. Surrounding text keeps its
        /// formatting.
        /// </summary>
        private void processButton(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {
            processOpeningtagEx(identifier, attributes, textParameters);
            textParameters.CurrentRun.AddButton(attributes);
            processClosingTagEx(identifier, attributes, textParameters);
        }

        /// <summary>
        /// Unlike button, the hyperlink's formatting stays on the stack until &lt;/hyperlink&gt;,
        /// so it covers the link's text.
        /// </summary>
        private void processHyperlink(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {
            processOpeningtagEx(identifier, attributes, textParameters);            // apply font settings
            textParameters.CurrentRun.AddHyperlink(attributes);
            textParameters.ExpectedEndTag = "hyperlink";                      // don't accept another tag until this one is terminated
        }
        /// <summary>
        /// The hyperlink is ended before its formatting is popped, the reverse of the opening
        /// order.
        /// </summary>
        private void processEndHyperlink(string identifier, Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CurrentRun.EndHyperlink();
            processClosingTagEx(identifier, attributes, textParameters);            // apply font settings
            textParameters.ExpectedEndTag = "";                         // we're allowed to accept another tag
        }
        /// <summary>
        /// Image and video elements are passed to overridable sizing hooks right after they are
        /// created; audio has no such hook.
        /// </summary>
        private void processImage(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            var image = textParameters.CurrentRun.AddImage(attributes);          // only the attributes, since we don't have content
            SetImageSize(image);
        }
        private void processAudio(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CurrentRun.AddAudio(attributes);                      // only the attributes, since we don't have content
        }
        private void processVideo(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            var video = textParameters.CurrentRun.AddVideo(attributes);          // only the attributes, since we don't have content
            SetVideoSize(video);
        }
        /// <summary>
        /// The default hooks do nothing; a subclass can override them to set sizes on the newly
        /// added element.
        /// </summary>
        protected virtual void SetImageSize(ImageElement image)
        {
        }
        protected virtual void SetVideoSize(VideoElement video)
        {
        }
        /// <summary>
        /// Rectangles, ellipses and lines are added to the current run straight from their
        /// attributes, with no parsing here.
        /// </summary>
        private void processRectangle(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CurrentRun.AddRectangle(attributes);
        }

        private void processEllipse(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CurrentRun.AddEllipse(attributes);
        }

        private void processLine(Dictionary<string, string> attributes, TextParameters textParameters)
        {
            textParameters.CurrentRun.AddLine(attributes);
        }
    }
}
