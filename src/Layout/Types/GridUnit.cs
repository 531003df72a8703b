/*
 * Describes a grid size as an integer value plus a unit type: Undefined, Auto, Pixel, Percentage
 * or Star. TryParse reads "Auto", "Undefined", "*", "n*", "n%", "npx" or a bare number. ToString
 * writes the canonical form, which parses back to the same unit. The XML Value attribute and the
 * string TypeConverter both go through these two methods.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;
using PritaNor.Blaise.Layout.Shared;
namespace PritaNor.Blaise.Layout.Types
{
	[TypeConverter(typeof(GridUnitConverter))]
	[StyleElement]
	public class GridUnit : ICloneable
	{
		private GridUnitType _unitType;
		private int _value;

		/// <summary>
		/// The default is Undefined with value 1, the same as the Undefined() factory.
		/// </summary>
		public GridUnit()
		{
			_unitType = GridUnitType.Undefined;
			_value = 1;
		}

		public GridUnit(int value, GridUnitType gridUnitType)
		{
			_unitType = gridUnitType;
			_value = value;
		}

		/// <summary>
		/// Goes through ValueAsString, and therefore Parse, so invalid text throws.
		/// </summary>
		public GridUnit(String value)
		{
			ValueAsString = value;
		}

		// Properties
		[XmlIgnore]
		public int Value
		{
			get { return _value; }
			set { _value = value; }
		}

		[XmlIgnore]
		public GridUnitType UnitType
		{
			get { return _unitType; }
			set { _unitType = value; }
		}



		/// <summary>
		/// Equality includes Value even for Auto and Undefined. new GridUnit(5, Auto) is not equal
		/// to Auto(), although both print "Auto".
		/// </summary>
		public static bool operator ==(GridUnit unit1, GridUnit unit2)
		{
			if ((object)unit1 != null && (object)unit2 != null)
			{
				return unit1.Value == unit2.Value &&
					unit1.UnitType == unit2.UnitType;
			}
			else
			{
				return (object)unit1 == null && (object)unit2 == null;
			}

		}

		public static bool operator !=(GridUnit unit1, GridUnit unit2)
		{
			if ((object)unit1 != null && (object)unit2 != null)
			{
				return unit1.Value != unit2.Value ||
					unit1.UnitType != unit2.UnitType;
			}
			else
			{
				return (object)unit1 != null || (object)unit2 != null;
			}
		}

		public override bool Equals(object obj)
		{
			return (obj is GridUnit) ? this == (GridUnit)obj : false;
		}

		public static GridUnit Parse(string value)
		{
			if (TryParse(value, out var result))
			{
				return result;
			}
			throw new Exception("Invalid Grid Unit");
		}

		public static bool TryParse(string value, out GridUnit result)
		{
			// Null or empty input returns true with an Undefined unit.
			result = new GridUnit();
			if (!string.IsNullOrEmpty(value))
			{
				var s = value.Trim();
				// Undefined and Auto keep the default value of 1.
				if (s.Equals("Undefined", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				else if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase))
				{
					result.UnitType = GridUnitType.Auto;
					return true;
				}
				else if ("*".Equals(s))
				{
					result.UnitType = GridUnitType.Star;
					result.Value = 1;
					return true;
				}
				else
				{
					// With no suffix the unit is Pixel: "120" becomes Pixel 120.
					var unitType = GridUnitType.Pixel;
					int n;
					var length = s.Length;
					// Suffixes are tried in the order "%", "px", "*". For example, "50%" trims its
					// length to 2, and "50" becomes Percentage 50. "3*" becomes Star 3.
					if (s.EndsWith("%"))
					{
						length--;
						unitType = GridUnitType.Percentage;
					}
					else if (s.EndsWith("px", StringComparison.OrdinalIgnoreCase))
					{
						length -= 2;
						unitType = GridUnitType.Pixel;
					}
					else if (s.EndsWith("*"))
					{
						length -= 1;
						unitType = GridUnitType.Star;
					}
					// Only whole numbers pass, so "1.5*" fails. A leading sign is accepted, so
					// "-5" becomes Pixel -5. "px" is accepted here, but ToString writes pixels as
					// a bare number.
					if (int.TryParse(s.Substring(0, length).Trim(), out n))
					{
						result.UnitType = unitType;
						result.Value = n;
						return true;
					}
					return false;
				}

			}

			return true;
		}


		[XmlAttribute(AttributeName = "Value")]
		public string ValueAsString
		{
			get { return ToString(); }
			set
			{
				var unit = Parse(value);
				Value = unit.Value;
				UnitType = unit.UnitType;
			}
		}

		public bool ShouldSerializeValueAsString()
		{
			// Undefined units are left out of the XML.
			return UnitType != GridUnitType.Undefined;
		}

		public override String ToString()
		{
			switch (UnitType)
			{
				case GridUnitType.Auto: return "Auto";
				case GridUnitType.Percentage: return string.Format("{0}%", Value);
				case GridUnitType.Pixel: return Value.ToString();
				case GridUnitType.Star:
					// Star 1 is written as "*", which TryParse maps back to Star with value 1.
					if (Value == 1)
					{
						return "*";
					}
					else
					{
						return string.Format("{0}*", Value);
					}
				// Undefined and any other unit type print as "Undefined".
				default: return "Undefined";
			}
		}

		public static GridUnit Percentage(int value)
		{
			return new GridUnit(value, GridUnitType.Percentage);
		}

		public static GridUnit Pixel(int value)
		{
			return new GridUnit(value, GridUnitType.Pixel);
		}

		public static GridUnit Undefined()
		{
			return new GridUnit(1, GridUnitType.Undefined);
		}

		public static GridUnit Auto()
		{
			return new GridUnit(1, GridUnitType.Auto);
		}

		public static GridUnit Star(int value)
		{
			return new GridUnit(value, GridUnitType.Star);
		}

		//-- ICloneable-------------------------------
		public object Clone()
		{
			return new GridUnit(Value, UnitType);
		}
	}

	public class GridUnitConverter : TypeConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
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
			if (value is string)
			{
				// This goes through Parse, so invalid strings throw instead of returning false.
				return new GridUnit((String)value);
			}
			else
			{
				return base.ConvertFrom(context, culture, value);
			}

		}
	}
}
