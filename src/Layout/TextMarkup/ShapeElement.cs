using System;
using PritaNor.Blaise.Layout.Types;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	/// <summary>
	/// Basic class for all shapes, being rectangles, ellipses and lines
	/// </summary>
	abstract public class ShapeElement : RunElement
	{
		/// <summary>
		/// Creates a new Shape object
		/// </summary>
		public ShapeElement()
		{
			// All shape attributes start as null, so the ShouldSerialize methods leave unset
			// attributes out of the XML.
			StrokeColor = null;
			StrokeStyle = null;
			StrokeWidth = null;
			Width = null;
			Height = null;
		}

  
        /// <summary>
        /// Returns the color of the stroke
        /// </summary>
        /// <returns>Color if specified; otherwise Black</returns>
        public Color GetStrokeColor()
        {
            Color result = Colors.Black;
            if (! String.IsNullOrEmpty(StrokeColor))
            {
		        // The string is converted through the registered Color type converter; an
		        // unrecognised colour yields black instead of throwing.
		        TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
               	if (converter.CanConvertFrom(typeof(String)))
               	{
               		try
               		{
               			result = (Color) converter.ConvertFromString(StrokeColor);
               		}
               		catch
               		{
               			result = Colors.Black;
               		}
               	}
            }
            return result;
        }

		/// <summary>
        /// Gets / Sets the strokecolor of this shape
        /// </summary>
		[XmlAttribute]
		public string StrokeColor { get; set; }
		
		/// <summary>
		/// Returns whether the StrokeColor property should be serialised
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeStrokeColor()
		{
			return (! string.IsNullOrEmpty(StrokeColor));
		}
  

 		/// <summary>
        /// Returns the style of the stroke
        /// </summary>
        /// <returns>Linestyle if specified; otherwise Solid</returns>
       public LineStyle GetStrokeStyle()
        {
            LineStyle result;
            // The style name is matched case-insensitively; an empty or unknown value gives Solid.
            if (! String.IsNullOrEmpty(StrokeStyle) && Enum.TryParse<LineStyle>(StrokeStyle, true, out result))
           {
            	return result;
           }
            return LineStyle.Solid;
        }


		/// <summary>
        /// Gets / Sets the strokestyle of this shape
        /// </summary>
		[XmlAttribute]
		public string StrokeStyle { get; set; }
		
		/// <summary>
		/// Returns whether the StrokeStyle property should be serialised
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeStrokeStyle()
		{
			return (! string.IsNullOrEmpty(StrokeStyle));
		}

 		/// <summary>
        /// Returns the width of the stroke
        /// </summary>
        /// <returns>Width if specified; otherwise 0</returns>
        public int GetStrokeWidth()
        {            
            int result;
		    // Negative or non-numeric widths are treated as 0, so callers always receive a width
		    // of zero or more.
		    if (! String.IsNullOrEmpty(StrokeWidth) && int.TryParse(StrokeWidth, out result) && result >= 0)
            {
            	return result;
            }
            return 0;
        }
  
		/// <summary>
        /// Gets / Sets the strokewidth of this shape
        /// </summary>
		[XmlAttribute]
		public string StrokeWidth { get; set; }
		
		/// <summary>
		/// Returns whether the StrokeWidth property should be serialised
		/// </summary>
		/// <returns></returns>
		public virtual bool ShouldSerializeStrokeWidth()
		{
			return (! string.IsNullOrEmpty(StrokeWidth));
		}

        /// <summary>
        /// Returns the control width in Unit form
        /// </summary>
        /// <returns></returns>
        public Unit GetWidth()
        {
            if (!String.IsNullOrEmpty(Width))
            {
		        TypeConverter converter = TypeDescriptor.GetConverter(typeof(Unit));
               	if (converter.CanConvertFrom(typeof(string)))
               	{
               		try
               		{
               			// A width that cannot be converted silently falls back to Auto, the same
               			// result as leaving it unset.
               			return (Unit) converter.ConvertFromString(Width);
               		}
               		catch
               		{
               		}
               	}
            }

            return Unit.Auto();
        }
        
		/// <summary>
        /// Gets / Sets the width of this shape
        /// </summary>
		[XmlAttribute]
		public string Width { get; set; }
		
		/// <summary>
		/// Returns whether the Width property should be serialised
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeWidth()
		{
			return (! string.IsNullOrEmpty(Width));
		}

 		/// <summary>
        /// Returns the control height in Unit form
        /// </summary>
        /// <returns></returns>
        public Unit GetHeight()
        {
            if (!String.IsNullOrEmpty(Height))
            {
		        TypeConverter converter = TypeDescriptor.GetConverter(typeof(Unit));
               	if (converter.CanConvertFrom(typeof(string)))
               	{
               		try
               		{
               			return (Unit) converter.ConvertFromString(Height);
               		}
               		catch
               		{
               		}
               	}
            }

            return Unit.Auto();
        }

		/// <summary>
        /// Gets / Sets the height of this shape
        /// </summary>
		[XmlAttribute]
		public string Height { get; set; }
		
		/// <summary>
		/// Returns whether the Height property should be serialised
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeHeight()
		{
			return (! string.IsNullOrEmpty(Height));
		}
	}
}
