/*
 * Represents one gradient stop, an offset paired with a color, with value equality. The text form
 * is "offset,color", using '.' as the decimal separator regardless of culture. The XML Value
 * attribute and the TypeConverter both go through this text form.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;
namespace PritaNor.Blaise.Layout.Types
{
	[TypeConverterAttribute(typeof(GradientStopConverter))]
	public class GradientStop
	{
		public GradientStop()
		{
			Offset = 0;
			// Offset 0 with Black is the state that ShouldSerializeValueAsString treats as
			// omitted.
			Color = new Color("Black");
		}

		public GradientStop(string value)
		{
			ValueAsString = value;
		}

		public GradientStop(double offset, Color color)
		{
			Offset = offset;
			Color = color;
		}

		// Properties

		[XmlIgnore]
		public double Offset { get; set; }

		[XmlIgnore]
		public Color Color { get; set; }


		/// <summary>
		/// The casts to object avoid calling this operator recursively. Two nulls are equal, and a
		/// single null is unequal.
		/// </summary>
		public static bool operator == (GradientStop gradientStop1, GradientStop gradientStop2)
		{
			if ((object)gradientStop1 != null && (object)gradientStop2 != null)
			{
				return gradientStop1.Offset == gradientStop2.Offset &&
					gradientStop1.Color== gradientStop2.Color;
			} 
			else
			{
				return (object)gradientStop1 == null && (object)gradientStop2 == null;
			}

		}

		public static bool operator != (GradientStop gradientStop1, GradientStop gradientStop2)
		{
			if ((object)gradientStop1 != null && (object)gradientStop2 != null)
			{
				return gradientStop1.Offset != gradientStop2.Offset ||
					gradientStop1.Color != gradientStop2.Color;
			}
			else
			{
				return (object)gradientStop1 != null || (object)gradientStop2 != null;
			}
		}

		public override bool Equals(object obj)
		{
			return (obj is GradientStop) ? this == (GradientStop)obj : false;
		}


		[XmlAttribute(AttributeName="Value")]
		public string ValueAsString
		{
			get { return ToString(); }
			set
			{
				// A fixed '.' separator makes "0.5, Black" parse as offset 0.5 on any machine
				// culture.
				var ci = new NumberFormatInfo();
				ci.NumberDecimalSeparator = ".";
				// The setter expects the "offset,color" shape: input without a comma makes v[1]
				// throw, and Double.Parse throws on a bad number.
				var v = value.Split(new Char[] { ',' });
				Offset = Double.Parse(v[0].Trim(), ci);
				Color = new Color(v[1].Trim());
			}
		}

		/// <summary>
		/// The attribute is omitted only for offset 0 with Black.
		/// </summary>
		public bool ShouldSerializeValueAsString()
		{
			return Offset != 0 || Color != Colors.Black;
		}


		public static GradientStop Parse(String value)
		{
			if (TryParse(value, out var result))
			{
				return result;
			}
			throw new Exception("Invalid gradient stop");
		}

		/// <summary>
		/// Null or empty input returns true with the default stop of 0 and Black.
		/// </summary>
		public static bool TryParse(String value, out GradientStop result)
		{
			result = new GradientStop();

			if (!String.IsNullOrEmpty(value))
			{
				var v = value.Split(new Char[] { ',' });
				if (v.Length == 2)
				{
					var ci = new NumberFormatInfo();
					ci.NumberDecimalSeparator = ".";
					// Only a decimal point is allowed, so a signed offset such as "-0.5" or a
					// thousands separator fails.
					if (!Double.TryParse(v[0].Trim(), NumberStyles.AllowDecimalPoint, ci, out var offset))
					{
						return false;
					}
					if (!Types.Color.TryParse(v[1].Trim(), out var color))
					{
						return false;
					}
					result.Offset = offset;
					result.Color = color;
				}
				else
				{
					return false;
				}
			}

			return true;
		}


		// Methods
		public GradientStop Clone()
		{
			return new GradientStop() { Offset = Offset, Color = Color };
		}



		public override String ToString()
		{
			return ToString(true);
		}

		/// <summary>
		/// useFriendlyName is handed to Color.ToString.
		/// </summary>
		public String ToString(bool useFriendlyName)
		{
			var ci = new NumberFormatInfo();
			ci.NumberDecimalSeparator = ".";
			// For example, offset 0.25 with a color printing "Black" gives "0.25,Black".
			return String.Format(ci, "{0},{1}", Offset, Color.ToString(useFriendlyName));
		}
	}

	public class GradientStopConverter : TypeConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(String))
			{
				return true;
			}
			else
			{
				return base.CanConvertFrom(context, sourceType);
			}
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is String)
			{
				// The constructor goes through the ValueAsString setter, so a malformed string
				// throws rather than being rejected quietly.
				return new GradientStop((String)value);
			}
			else
			{
				return base.ConvertFrom(context, culture, value);
			}

		}


		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(String))
			{
				return ((GradientStop)value).ToString();
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
