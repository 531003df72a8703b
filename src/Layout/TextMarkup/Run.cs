/*
 * Run builds and holds an ordered list of inline elements that a markup parser fills in reading
 * order. Consecutive literal characters are appended to the trailing LiteralText. Every other Add
 * method first closes that literal, then appends a new element built from an attribute dictionary
 * looked up by lowercase keys. EndHyperlink folds the literal text written since the last
 * hyperlink into that hyperlink and drops those elements. Simplify and Maximize move plain content
 * between the element list and the SimpleText attribute, so a run of plain text can be stored as
 * one attribute. The Parent setter passes a control down to the elements that carry actions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	/// <summary>
	/// Interpreted representation of the contents of an XML view
	/// </summary>
	public class Run
	{
		/// <summary>
		/// Single backing list; Elements returns it directly, so the serializer and callers mutate
		/// this same instance.
		/// </summary>
		private List<RunElement> _elements;
		private StyleableFontDefinition _fontDefinition;

		/// <summary>
		/// Instantiates a new text element
		/// </summary>
		public Run()
		{
			_elements = new List<RunElement>();
		}

  		/// <summary>
        /// Gets or sets the definition of the font, if provided
        /// </summary>
        public StyleableFontDefinition FontDefinition
  		{
  			get { return _fontDefinition;  }
  			set 
  			{ 
  				// The trailing literal is closed before the font changes, so whatever Close does
  				// to it happens under the old font definition.
  				CloseLiteral();
  				_fontDefinition =  value;
  			}
        }
  
  		/// <summary>
        /// Determines whether the FontDefinition property should be serialized
        /// </summary>
        /// <returns>true if the FontDefintion must be serialized; otherwise false</returns>
        public bool ShouldSerializeFontDefinition()
        {
            // A null or current font definition is left out of the XML.
            return (FontDefinition != null && ! FontDefinition.IsCurrent);
        }
        
		/// <summary>
        /// Gets the list of elements in this text element
        /// </summary>
        [XmlArrayItem("LiteralText", typeof(LiteralText))]
        [XmlArrayItem("VideoElement", typeof(VideoElement))]
        [XmlArrayItem("AudioElement", typeof(AudioElement))]
        [XmlArrayItem("SystemText", typeof(SystemText))]
        [XmlArrayItem("ImageElement", typeof(ImageElement))]
        [XmlArrayItem("HyperlinkElement", typeof(HyperlinkElement))]
        [XmlArrayItem("RectangleElement", typeof(RectangleElement))]
        [XmlArrayItem("EllipseElement", typeof(EllipseElement))]
        [XmlArrayItem("LineElement", typeof(LineElement))]
        [XmlArrayItem("ButtonElement", typeof(ButtonElement))]
        [XmlArrayItem("TabElement", typeof(TabElement))]

        public List<RunElement> Elements
        {
            get { return _elements; }
        }

  		/// <summary>
        /// Determines wheter the Content property must be serialized
        /// </summary>
        /// <returns>true if the Contents property must be serialized; otherwise false</returns>
        public bool ShouldSerializeElements()
        {
            // An empty list, for example after Simplify moved everything into SimpleText, is
            // omitted from serialization.
            return (Elements.Count > 0);
        }
        
        /// <summary>
        /// Replaces all existing content with the one system text; no literal needs closing because
        /// the list is cleared.
        /// </summary>
        internal void SetSystemText(SystemText value)
        {
        	Elements.Clear();
        	Elements.Add(value);
        }
        
 		/// <summary>
        /// Indicates whether this run has simple text
        /// </summary>
        public bool IsSimpleText
        {
            // Checks the list only, not SimpleText: a simplified run with an empty list reports
            // false here.
            get { return (Elements.Count == 1 && Elements[0] is TextElement); }
        }
  
		/// <summary>
		/// Gets or sets the run as simple text
		/// </summary>
		[XmlAttribute]
		public string SimpleText { get; set; }

		/// <summary>
		/// Check if this is a Simple Text run
		/// </summary>
		/// <returns>true if simplified; otherwise, false</returns>
		public bool Simplify()
		{
		    // Walks the list backwards, removing hyperlinks with no text and prepending each text
		    // element's Text. Example: [Literal "ab", Literal "cd"] gives content "abcd",
		    // SimpleText = "abcd" and an empty list. The return is then true only if the font
		    // definition needs no serialization either.
		    string content = String.Empty;
			bool ok = true;
		
		    // Iterating from the end keeps RemoveAt from shifting unvisited indices, and
		    // prepending restores the original order.
		    for (int i = Elements.Count - 1; i >= 0; i--)
		    {
		    	HyperlinkElement h = Elements[i] as HyperlinkElement;
		    	if (h != null && string.IsNullOrEmpty(h.Text))
		    	{
		    		Elements.RemoveAt(i);
		    		continue;
		    	}

		    	TextElement te = Elements[i] as TextElement;
		    	// SystemText is also a TextElement, so its resolved Text is flattened into the
		    	// plain string along with literals.
		    	if (ok && te != null && ! string.IsNullOrEmpty(te.Text))
		    	{
		        	content = te.Text + content;
		    	}
		    	else
		    	{
		    		// A non-text element or empty text makes ok false for good; the loop keeps
		    		// running only to remove empty hyperlinks, and the remaining elements stay in
		    		// place.
		    		ok = false;
		    	}
		    }
		    
		    // An empty list leaves content empty, so SimpleText is not overwritten and ok stays
		    // true.
		    if (ok && content.Length > 0)
		    {
		    	SimpleText = content;
		    	Elements.Clear();
		    	ok = (FontDefinition == null || FontDefinition.IsCurrent);
		    }
		    
			// The result is true when nothing blocks a compact form: the run was flattened with no
			// font to keep, or it was empty.
			return ok;
		}

		/// <summary>
		/// De-Compress the run
		/// </summary>
		public void Maximize()
		{
		 	// Reverses Simplify only when the list is empty, rebuilding one LiteralText from
		 	// SimpleText; SimpleText itself is left set.
		 	if (! string.IsNullOrEmpty(SimpleText) && Elements.Count == 0)
		 	{
		 		TextElement te =new LiteralText { Text = SimpleText };
		 		Elements.Add(te);
		 	} 	
		}

		/// <summary>
		/// Write-only; only ActionsElement children receive the control, and the other elements are
		/// skipped.
		/// </summary>
		internal IControl Parent
		{
			set
			{
				foreach (RunElement re in Elements)
				{
					ActionsElement ae = re as ActionsElement;
					if (ae != null)
				    {
				    	ae.Parent = value;
				    }
				}
			}
		}
		
		/// <summary>
		/// Null when the list is empty or when the last element is not a LiteralText, for example a
		/// tab or an image.
		/// </summary>
		private LiteralText LastElement
		{
			get 
			{ 
				if (_elements.Count > 0)
				{
					return _elements[_elements.Count - 1] as LiteralText;
				}
				else
				{
					return null;
				}
			}
		}
		
		/// <summary>
		/// Reuses the trailing literal if there is one, otherwise appends a new one. Example:
		/// AddLiteral('a') then AddLiteral("bc") yields one LiteralText "abc", while an AddTab
		/// between them yields two literals.
		/// </summary>
		private LiteralText GetLiteral()
		{
			LiteralText lt = LastElement;
			if (lt == null)
			{
				lt = new LiteralText();
			    _elements.Add(lt);
			}
			return lt;
		}
		
		/// <summary>
		/// Adds a literal Character to the list of items
		/// </summary>
		/// <param name="c">The character</param>
		public void AddLiteral(char c)
		{
			GetLiteral().Builder.Append(c);
		}
		
		/// <summary>
		/// Adds a series of literal characters to the list of items
		/// </summary>
		/// <param name="c">The character to repeat</param>
		/// <param name="count">The amount of characters to add</param>
		public void AddLiteral(char c, int count)
		{
			// A negative count makes StringBuilder.Append throw ArgumentOutOfRangeException.
			GetLiteral().Builder.Append(c, count);
		}

		/// <summary>
		/// Adds a literal text to the list of items
		/// </summary>
		/// <param name="text">The text</param>
		public void AddLiteral(string text)
		{
		    GetLiteral().Builder.Append(text);
		}
		
		/// <summary>
		/// Does nothing when the run does not end in a literal.
		/// </summary>
		internal void CloseLiteral()
		{
			if (LastElement != null)
			{
				LastElement.Close();
			}
		}
		
		/// <summary>
		/// Adds a text item from the translation table
		/// </summary>
		/// <param name="key">The key of the text</param>
		/// <returns>the Text element for futher details</returns>
		public SystemText AddSystemText(string key)
		{
			// Closing first means the following literal text cannot be treated as part of the text
			// before this element.
			CloseLiteral();
  			SystemText te = new SystemText {Key = key};
			_elements.Add(te);

			return te;
		}

		/// <summary>
		/// Adds a horizontal tab to the list of items
		/// </summary>
		/// <returns></returns>
		public TabElement AddTab()
		{
			CloseLiteral();
			TabElement te = new TabElement();
			_elements.Add(te);
			return te;
		}

		/// <summary>
		/// Adds an image element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
		public ImageElement AddImage(Dictionary<string, string> attributes)
		{
		    CloseLiteral();
		    // Defaults used when an attribute is absent or cannot be parsed.
		    string source = "";
		    double opacity = 1.0;
		    Stretch stretch = Stretch.UniformToFill;
			string target = "";
			string onclick = "";

			// "source" takes precedence; "src" is read only when "source" is missing.
			if (attributes.ContainsKey("source"))
			{
				source = attributes["source"];
			}
			else if (attributes.ContainsKey("src"))
			{
				source = attributes["src"];
			}

            if (attributes.ContainsKey("opacity"))
            {
            	try
            	{
	               	// A fixed "." decimal separator lets "0.5" parse the same under any current
	               	// culture. Unparsable text such as "abc" falls back to 1.0. The value is not
	               	// clamped, so "2.5" stays 2.5.
	               	NumberFormatInfo nfi = new NumberFormatInfo();
	               	nfi.NumberDecimalSeparator = ".";
	                opacity = Double.Parse(attributes["opacity"], nfi);
            	}
            	catch
            	{
            		opacity = 1.0;
            	}
            }

			if (attributes.ContainsKey("stretch"))
			{
				try
				{
					// The name is matched case-insensitively, so "uniform" and "Uniform" both
					// work; any failure restores UniformToFill.
					stretch= (Stretch) Enum.Parse(typeof(Stretch), attributes["stretch"], true);
				}
				catch
				{
					stretch = Stretch.UniformToFill;
				}
			}
			

            // The "uri" attribute becomes the element's Uri.
            if (attributes.ContainsKey("uri"))
            {
            	target = attributes["uri"];
            }
            
             if (attributes.ContainsKey("onclick"))
            {
            	onclick = attributes["onclick"];
            }

            ImageElement ie = new ImageElement()
            {
                Source = source, 
                Opacity = opacity,
                Stretch = stretch, 
                Uri = target,
				OnClick = onclick
            };

            // Width and height are copied as raw strings only when present; otherwise the element
            // keeps its own defaults.
            if (attributes.ContainsKey("width"))
            {
                ie.Width = attributes["width"];
            }

            if (attributes.ContainsKey("height"))
            {
                ie.Height = attributes["height"];
            }

            _elements.Add(ie);

		    return ie;
		}

		/// <summary>
		/// Adds an audio element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
        public AudioElement AddAudio(Dictionary<string, string> attributes)
        {
            CloseLiteral();
			// Audio reads only source/src and uri; any other attributes are ignored.
			string source = "";
			string target = "";

			if (attributes.ContainsKey("source"))
			{
				source = attributes["source"];
			}
			else if (attributes.ContainsKey("src"))
			{
				source = attributes["src"];
			}
			if (attributes.ContainsKey("uri"))
            {
            	target = attributes["uri"];
            }

            AudioElement ae = new AudioElement()
            {
                Source = source, 
				Uri = target
            };

            _elements.Add(ae);
            
            return ae;
        }

		/// <summary>
		/// Adds a video element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
        public VideoElement AddVideo(Dictionary<string, string> attributes)
        {
            // Same attribute handling as AddImage, including the opacity and stretch fallbacks,
            // but without onclick.
            CloseLiteral();
		    string source = "";
		    double opacity = 1.0;
		    Stretch stretch = Stretch.UniformToFill;
			string target = "";

			if (attributes.ContainsKey("source"))
			{
				source = attributes["source"];
			}
			else if (attributes.ContainsKey("src"))
			{
				source = attributes["src"];
			}

            if (attributes.ContainsKey("opacity"))
            {
            	try
            	{
	               	NumberFormatInfo nfi = new NumberFormatInfo();
	               	nfi.NumberDecimalSeparator = ".";
	                opacity = Double.Parse(attributes["opacity"], nfi);
            	}
            	catch
            	{
            		opacity = 1.0;
            	}
            }

			if (attributes.ContainsKey("stretch"))
			{
				try
				{
					stretch= (Stretch) Enum.Parse(typeof(Stretch), attributes["stretch"], true);
				}
				catch
				{
					stretch = Stretch.UniformToFill;
				}
			}
			

            if (attributes.ContainsKey("uri"))
            {
            	target = attributes["uri"];
            }

            VideoElement ve = new VideoElement()
            {
                Source = source, 
                Opacity = opacity,
                Stretch = stretch, 
                Uri = target
            };

            if (attributes.ContainsKey("width"))
            {
                ve.Width = attributes["width"];
            }

            if (attributes.ContainsKey("height"))
            {
                ve.Height = attributes["height"];
            }

            _elements.Add(ve);

		    return ve;
        }

		/// <summary>
		/// Adds a rectangle element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
        public RectangleElement AddRectangle(Dictionary<string, string> attributes)
        {
            CloseLiteral();
		    // All shape attributes are stored as unparsed strings; missing ones become empty
		    // strings rather than null.
		    string background = "";
			string cornerRadius = "";
			string strokeColor = "";
			string strokeStyle = "";
			string strokeWidth = "";

			if (attributes.ContainsKey("background"))
			{
				background = attributes["background"];
			}
			if (attributes.ContainsKey("cornerradius"))
			{
				cornerRadius = attributes["cornerradius"];
			}
			if (attributes.ContainsKey("strokecolor"))
			{
				strokeColor = attributes["strokecolor"];
			}
			if (attributes.ContainsKey("strokestyle"))
			{
				strokeStyle = attributes["strokestyle"];
			}
			if (attributes.ContainsKey("strokewidth"))
			{
				strokeWidth = attributes["strokewidth"];
			}


            RectangleElement re = new RectangleElement()
            {
                Background = background, 
                CornerRadius = cornerRadius,
                StrokeColor = strokeColor,
                StrokeStyle = strokeStyle, 
                StrokeWidth = strokeWidth
            };

            if (attributes.ContainsKey("width"))
            {
                re.Width = attributes["width"];
            }

            if (attributes.ContainsKey("height"))
            {
                re.Height = attributes["height"];
            }

            _elements.Add(re);

		    return re;
        }

		/// <summary>
		/// Adds an ellipse element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
        public EllipseElement AddEllipse(Dictionary<string, string> attributes)
        {
            CloseLiteral();
		    // Same handling as AddRectangle but without a corner radius.
		    string background = "";
			string strokeColor = "";
			string strokeStyle = "";
			string strokeWidth = "";

			if (attributes.ContainsKey("background"))
			{
				background = attributes["background"];
			}
			if (attributes.ContainsKey("strokecolor"))
			{
				strokeColor = attributes["strokecolor"];
			}
			if (attributes.ContainsKey("strokestyle"))
			{
				strokeStyle = attributes["strokestyle"];
			}
			if (attributes.ContainsKey("strokewidth"))
			{
				strokeWidth = attributes["strokewidth"];
			}


            EllipseElement ee = new EllipseElement()
            {
                Background = background, 
                StrokeColor = strokeColor,
                StrokeStyle = strokeStyle, 
                StrokeWidth = strokeWidth
            };

            if (attributes.ContainsKey("width"))
            {
                ee.Width = attributes["width"];
            }

            if (attributes.ContainsKey("height"))
            {
                ee.Height = attributes["height"];
            }

            _elements.Add(ee);

		    return ee;
        }
        
		/// <summary>
		/// Adds a line element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
        public LineElement AddLine(Dictionary<string, string> attributes)
        {
            CloseLiteral();
            // The orientation string is passed through unchecked, alongside the stroke settings
            // shared with the other shapes.
            string orientation = "";
			string strokeColor = "";
			string strokeStyle = "";
			string strokeWidth = "";

			if (attributes.ContainsKey("orientation"))
			{
				orientation = attributes["orientation"];
			}

			if (attributes.ContainsKey("strokecolor"))
			{
				strokeColor = attributes["strokecolor"];
			}
			if (attributes.ContainsKey("strokestyle"))
			{
				strokeStyle = attributes["strokestyle"];
			}
			if (attributes.ContainsKey("strokewidth"))
			{
				strokeWidth = attributes["strokewidth"];
			}


            LineElement le = new LineElement()
            {
            	Orientation = orientation,
                StrokeColor = strokeColor,
                StrokeStyle = strokeStyle, 
                StrokeWidth = strokeWidth
            };

            if (attributes.ContainsKey("width"))
            {
                le.Width = attributes["width"];
            }

            if (attributes.ContainsKey("height"))
            {
                le.Height = attributes["height"];
            }

            _elements.Add(le);

		    return le;
        }

		/// <summary>
		/// Adds a hyperlink element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
        public HyperlinkElement AddHyperlink(Dictionary<string, string> attributes)
        {
            CloseLiteral();
      		// The hyperlink is added with no display text; EndHyperlink fills it from the literals
      		// that follow.
      		string uri = "";
      		string background = "";
      		string onclick = "";
			string target = "";

			if (attributes.ContainsKey("uri"))
			{
				uri = attributes["uri"];
			}
			if (attributes.ContainsKey("target"))
			{
				target = attributes["target"];
			}

			if (attributes.ContainsKey("background"))
            {
            	background = attributes["background"];
            }
			if (attributes.ContainsKey("onclick"))
            {
            	onclick = attributes["onclick"];
            }

            HyperlinkElement he = new HyperlinkElement() {Background = background, Uri = uri, Target = target, OnClick = onclick};
            _elements.Add(he);
            
            return he;
        }

        /// <summary>
		/// Indicate the end of a hyperlink tag
		/// </summary>
        public void EndHyperlink()
        {
            // Closing first ensures the trailing literal is finished before its text is read.
            CloseLiteral();

            // Find previous hyperlink element
		    int start = _elements.FindLastIndex(elem => elem.Kind == ElementKind.Hyperlink);
		    // Without any earlier hyperlink the call only closes the literal and leaves the list
		    // unchanged.
		    if (start >= 0)
		    {
		    	// Collect the text since this hyperlink
		       	HyperlinkElement h = _elements[start] as HyperlinkElement;
		     	StringBuilder builder = new StringBuilder();
		     	// Everything after the most recent hyperlink is scanned. Example: [Hyperlink,
		     	// Literal "Click ", Tab, Literal "here"] sets Text to "Click here".
		     	for (int i = start + 1; i < _elements.Count; i++)
		     	{
		     		RunElement re = _elements[i];
		     		switch (re.Kind)
		     		{
		     			case ElementKind.Literal:
		     			// Only Literal kinds contribute; tabs, system texts and other elements
		     			// inside the link are dropped without adding text.
		     			builder.Append((re as TextElement).Text);
		     			break;
		     		}
		     	}
		    	
		    	// Set the display text of the hyperlink
		     	h.Text = builder.ToString();
		     	
		    	// Remove all but this hyperlink element
		    	int removeCount = _elements.Count - start - 1;
		     	// The scanned elements are removed, so in the example the tab vanishes too and the
		     	// hyperlink becomes the last element.
		     	if (removeCount > 0)
		     	{
		     		_elements.RemoveRange(start + 1, removeCount);
		     	}
		    }
        }

        /// <summary>
		/// Adds a button element
		/// </summary>
		/// <param name="attributes">Key-Value pairs with attributes</param>
        public ButtonElement AddButton(Dictionary<string, string> attributes)
        {
            CloseLiteral();
            // Unlike images and shapes, width and height are always assigned, as empty strings
            // when absent.
            string background = "";
			string borderColor = "";
			string borderWidth = "";
			string cornerRadius = "";
			string horizontalTextAlignment = "";
			string verticalTextAlignment = "";
			string textMargin = "";
			string width = "";
			string height = "";
			string text = "";
			string onclick = "";
			if (attributes.ContainsKey("background"))
			{
				background = attributes["background"];
			}
			if (attributes.ContainsKey("bordercolor"))
			{
				borderColor = attributes["bordercolor"];
			}
			if (attributes.ContainsKey("borderwidth"))
			{
				borderWidth = attributes["borderwidth"];
			}
			if (attributes.ContainsKey("cornerradius"))
			{
				cornerRadius = attributes["cornerradius"];
			}
			if (attributes.ContainsKey("horizontaltextalignment"))
			{
				horizontalTextAlignment = attributes["horizontaltextalignment"];
			}
			if (attributes.ContainsKey("verticaltextalignment"))
			{
				verticalTextAlignment = attributes["verticaltextalignment"];
			}
			if (attributes.ContainsKey("textmargin"))
			{
				textMargin = attributes["textmargin"];
			}
			if (attributes.ContainsKey("width"))
			{
				width = attributes["width"];
			}
			if (attributes.ContainsKey("height"))
			{
				height = attributes["height"];
			}
			if (attributes.ContainsKey("text"))
			{
				text = attributes["text"];
			}
			if (attributes.ContainsKey("onclick"))
			{
				onclick = attributes["onclick"];
			}


            ButtonElement be = new ButtonElement() {
                Background = background, BorderColor = borderColor,
                BorderWidth = borderWidth,
                CornerRadius = cornerRadius,
                HorizontalTextAlignment = horizontalTextAlignment,
                VerticalTextAlignment = verticalTextAlignment,
                TextMargin = textMargin,
                Width = width,
                Height = height,
                Text = text,
                OnClick = onclick };

            _elements.Add(be);

		    return be;
        }
        
 		/// <summary>
		/// Appends the plaintext content to the specified builder
		/// </summary>
        /// <param name="builder">The destination</param>
		internal void AddPlainText(StringBuilder builder)
		{
			// Appends the text without separators to the caller's builder; tabs, hyperlink text
			// and media contribute nothing.
			foreach (RunElement re in Elements)
			{
				switch (re.Kind)
				{
					case ElementKind.Literal:
					case ElementKind.System:
					{
						// The cast relies on Literal and System kinds always being TextElement
						// instances.
						builder.Append(((TextElement) re).Text);
						break;
					}
				}
			}
		}
	}
}
