/*
 * Models a layout size that is either a pixel count or a keyword kind, with text parsing, XML
 * attribute serialization and a type converter. Text goes through ValueAsString, which reads via
 * ToString and writes via Parse, which in turn relies on TryParse. UnitConverter turns strings and
 * ints into units through the matching constructors.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Types
{
	/// <summary>
	/// Auto is the first member, so default(Unit) is Auto with value 0, which is also what a
	/// missing Value attribute leaves behind.
	/// </summary>
	public enum UnitType 
    {
		Auto, 
		Pixel, 
		Stretch,
		Fixed, 
	} 

	[StyleElement]
	[TypeConverter(typeof(UnitConverter))]
	[Serializable]
	public struct Unit
	{
		[XmlIgnore]
		public int Value {
			get;
			set;
		}

		[XmlIgnore]
		public UnitType UnitType {
			get;
			set;
		}

		public Unit(int value)
			: this()
		{
			UnitType = UnitType.Pixel;
			Value = value;
		}

		public Unit(int value, UnitType unitType)
			: this()
		{
			UnitType = unitType;
			Value = value;
		}

		public Unit(string value)
			: this()
		{
			ValueAsString = value;
		}

		public static bool operator == (Unit unit1, Unit unit2)
		{
			return unit1.Value == unit2.Value && unit1.UnitType == unit2.UnitType;
		}

		public static bool operator != (Unit unit1, Unit unit2)
		{
			return unit1.Value != unit2.Value || unit1.UnitType != unit2.UnitType;
		}

		public override bool Equals(object obj)
		{
			return obj is Unit && this == (Unit) obj;
		}

		public static Unit Parse(string value)
		{
			Unit result;
			if (TryParse(value, out result))
				return result;
			else
				throw new Exception("Invalid Unit");
		}

		public static bool TryParse(string value, out Unit result)
		{
			// Null or empty text counts as a successful Auto, not as a failure.
			if (!string.IsNullOrEmpty(value)) {
				string trimmed = value.Trim();
				if (trimmed.Equals("Auto", StringComparison.OrdinalIgnoreCase)) {
					result = Auto();
					return true;
				}
				else if (trimmed.Equals("Stretch", StringComparison.OrdinalIgnoreCase)) {
					result = Stretch();
					return true;
				}
				// The px suffix is optional and case-insensitive: " 12px " trims to "12px", len
				// drops from 4 to 2, and "12" parses to Pixel(12).
				int len = trimmed.Length;
				if (trimmed.EndsWith("px", StringComparison.OrdinalIgnoreCase))
					len -= 2;

				int val;
				if (Int32.TryParse(trimmed.Substring(0, len).Trim(), out val)) {
					result = Unit.Pixel(val);
					return true;
				}
				else {
					// Unparseable text still yields Auto but returns false, which Parse turns into
					// an exception.
					result = Auto();
					return false;
				}
			}
			else {
				result = Auto();
				return true;
			}
		}

		/// <summary>
		/// The setter goes through Parse, so invalid attribute text throws during deserialization.
		/// </summary>
		[XmlAttribute(AttributeName = "Value")]
		public string ValueAsString {
			get {
				return ToString();
			}
			set {
				var unit = Unit.Parse(value);
				Value = unit.Value;
				UnitType = unit.UnitType;
			}
		}

		/// <summary>
		/// Lets the serializer omit the attribute for Auto units, which read back as the default
		/// Auto.
		/// </summary>
		public bool ShouldSerializeValueAsString()
		{
			return UnitType != UnitType.Auto;
		}

		/// <summary>
		/// Pixel units print only the number, without px; other kinds print their enum name.
		/// </summary>
		public override string ToString()
		{
			switch (UnitType) {
				case UnitType.Pixel:
					return Value.ToString();
				default:
					return Enum.GetName(typeof(UnitType), UnitType);
			}
		}

		public static Unit Pixel(int value) { return new Unit(value, UnitType.Pixel);}

		public static Unit Auto() { return new Unit(0, UnitType.Auto); }

		public static Unit Stretch() { return new Unit(0, UnitType.Stretch); }
	}

	public class UnitConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
            if (sourceType == typeof(string) || sourceType == typeof(int))
                return true;
			return base.CanConvertFrom(context, sourceType);
		}

        /// <summary>
        /// Strings go through Parse and throw on invalid text; a bare int becomes a pixel unit.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return new Unit((string)value);
            else if (value is int)
                return new Unit((int)value);
            return base.ConvertFrom(context, culture, value);
        }
	}
}
