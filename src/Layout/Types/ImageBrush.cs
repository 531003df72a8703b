/*
 * Represents a brush that paints an image medium referred to by Key. Its text form looks like
 * "{Image Key='logo' Stretch='Center'}", with optional Language, Opacity, PixelHeight and
 * PixelWidth attributes. TryParseEx reads that form with three small cursor helpers that trim and
 * consume a string passed by ref. The IContainsMedium members let callers find, rename or clear
 * references to an image medium by key.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using PritaNor.Blaise.Layout.Shared;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Types
{
	public class ImageBrush : Brush, IContainsMedium
	{
		private String _key;
		private String _language;
		private Stretch _stretch;
		private double _opacity;

		public ImageBrush()
		{
			// The defaults are an empty key and language, Stretch Center and opacity 1. The pixel
			// sizes stay 0, and ToString leaves sizes of 0 unwritten.
			_key = String.Empty;
			_language = String.Empty;
			_stretch = Stretch.Center;
			_opacity = 1;
		}

		public ImageBrush(string value)
			: this()
		{
			ValueAsString = value;
		}

		// Properties
		[XmlIgnore]
		public override BrushType BrushType
		{
			get { return BrushType.Image; }
		}

		[XmlIgnore]
		public String Key
		{
			// A null key reads as an empty string.
			get
			{
				if (!String.IsNullOrEmpty(_key)) return _key;
				else return String.Empty;
			}
			set { _key = value; }
		}

		[XmlIgnore]
		public String Language
		{
			get
			{
				if (!String.IsNullOrEmpty(_language)) return _language;
				else return String.Empty;
			}
			set { _language = value; }
		}

		[XmlIgnore]
		public Stretch Stretch
		{
			get { return _stretch; }
			set { _stretch = value; }
		}

		[XmlIgnore]
		public double Opacity
		{
			get { return _opacity; }
			set { _opacity = value; }
		}

		[XmlIgnore]
		public int PixelHeight { get; set; }

		[XmlIgnore]
		public int PixelWidth { get; set; }

		/// <summary>
		/// Equality ignores Opacity and the pixel sizes: two brushes that differ only in those are
		/// equal.
		/// </summary>
		public static bool operator ==(ImageBrush brush1, ImageBrush brush2)
		{
			if ((object)brush1 != null && (object)brush2 != null)
			{
				return brush1.Key == brush2.Key &&
					brush1.Language == brush2.Language &&
					brush1.Stretch == brush2.Stretch;
			}
			else
			{
				return (object)brush1 == null && (object)brush2 == null;
			}

		}

		public override bool Equals(object obj)
		{
			return (obj is ImageBrush) ? this == (ImageBrush)obj : false;
		}

		public static bool operator !=(ImageBrush brush1, ImageBrush brush2)
		{
			if ((object)brush1 != null && (object)brush2 != null)
			{
				return brush1.Key != brush2.Key ||
					brush1.Language != brush2.Language ||
					brush1.Stretch != brush2.Stretch;
			}
			else
			{
				return (object)brush1 != null || (object)brush2 != null;
			}
		}

		/// <summary>
		/// This only looks ahead without consuming anything. It returns the spelling from the list
		/// for the first candidate that prefixes the trimmed string, ignoring case.
		/// </summary>
		private static bool GetNextToken(string s, List<string> possibleTokens, out string nextToken)
		{
			nextToken = "";
			s = s.Trim();
			foreach (string possibleToken in possibleTokens)
			{
				if (s.StartsWith(possibleToken, StringComparison.OrdinalIgnoreCase))
				{
					nextToken = possibleToken;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The string is trimmed even when v does not match, so it is left trimmed either way.
		/// </summary>
		private static bool Eat(ref string s, string v)
		{
			s = s.Trim();
			if (s.StartsWith(v, StringComparison.OrdinalIgnoreCase))
			{
				s = s.Substring(v.Length);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Collects characters up to the first c into v and leaves s starting just after c. For
		/// example, "logo' Stretch='Center'}" gives v = "logo" and s = " Stretch='Center'}". If c
		/// is not found, s is unchanged and the method returns false.
		/// </summary>
		private static bool Get(ref string s, char c, out string v)
		{
			v = "";
			bool found = false;
			int i = 0;
			for (; i < s.Length && !found; i++)
			{
				if (s[i] == c)
				{
					found = true;
				}
				else
				{
					v = v + s[i].ToString();
				}
			}
			if (found)
			{
				if (i < s.Length)
				{
					s = s.Substring(i);
				}
				else
				{
					s = "";
				}
			}
			return found;
		}


		[XmlAttribute(AttributeName = "Value")]
		public string ValueAsString
		{
			get { return ToString(); }
			set
			{
				var brush = Parse(value);
				Key = brush.Key;
				Language = brush.Language;
				Stretch = brush.Stretch;
				Opacity = brush.Opacity;
				PixelHeight = brush.PixelHeight;
				PixelWidth = brush.PixelWidth;
			}
		}

		public static ImageBrush Parse(string value)
		{
			if (TryParseEx(value, out var result))
			{
				return result;
			}
			throw new Exception("Invalid image brush");
		}

		public static bool TryParseEx(string value, out ImageBrush result)
		{
			result = new ImageBrush();
			value = value.Trim();
			// The text must start with "{Image", matched without regard to case.
			if (!Eat(ref value, "{Image"))
			{
				return false;
			}
			
			string v1 = "";
			string v2 = "";
			string v3 = "";
			string v4 = "";
			var possibleTokens = new List<string>();
			possibleTokens.AddRange(new string[] { "Key", "Language", "Stretch", "Opacity", "PixelHeight", "PixelWidth" });

			// Attributes may appear in any order. Each one is removed from the candidates once
			// read, so a repeated or unknown attribute ends the loop and then fails the closing
			// "}" check.
			while (GetNextToken(value, possibleTokens, out var token))
			{
				possibleTokens.Remove(token);

				if (token == "Key")
				{
					if (!Eat(ref value, "Key")) return false;
					if (!Eat(ref value, "=")) return false;
					if (!Eat(ref value, "'")) return false;
					if (!Get(ref value, '\'', out v1)) return false;
					result.Key = v1;
				}
				else if (token == "Language")
				{
					if (!Eat(ref value, "Language")) return false;
					if (!Eat(ref value, "=")) return false;
					if (!Eat(ref value, "'")) return false;
					if (!Get(ref value, '\'', out v2)) return false;
					result.Language= v2;
				}
				else if (token == "Stretch")
				{
					if (!Eat(ref value, "Stretch")) return false;
					if (!Eat(ref value, "=")) return false;
					if (!Eat(ref value, "'")) return false;
					if (!Get(ref value, '\'', out v3)) return false;
					// The match ignores case.
					if (!Enum.TryParse(v3, true, out Stretch v)) return false;
					result.Stretch= v;
				}
				else if (token == "Opacity")
				{
					if (!Eat(ref value, "Opacity")) return false;
					if (!Eat(ref value, "=")) return false;
					if (!Eat(ref value, "'")) return false;
					if (!Get(ref value, '\'', out v4)) return false;
					double v;
					var ci = new NumberFormatInfo();
					ci.NumberDecimalSeparator = ".";
					// Only a decimal point is allowed, so signed values or exponents are rejected.
					if (!Double.TryParse(v4, NumberStyles.AllowDecimalPoint, ci, out v)) return false;
					result.Opacity = v;
				}
				else if (token == "PixelHeight")
				{
					if (!Eat(ref value, "PixelHeight")) return false;
					if (!Eat(ref value, "=")) return false;
					if (!Eat(ref value, "'")) return false;
					if (!Get(ref value, '\'', out v4)) return false;
					if (!int.TryParse(v4, out var v)) return false;
					result.PixelHeight = v;
				}
				else if (token == "PixelWidth")
				{
					if (!Eat(ref value, "PixelWidth")) return false;
					if (!Eat(ref value, "=")) return false;
					if (!Eat(ref value, "'")) return false;
					if (!Get(ref value, '\'', out v4)) return false;
					if (!int.TryParse(v4, out var v)) return false;
					result.PixelWidth = v;
				}
			}

			// Key is required: "{Image Language='en'}" is rejected.
			if (string.IsNullOrEmpty(result.Key))
			{
				return false;
			}
			// Text after the closing "}" is not examined.
			if (!Eat(ref value, "}")) return false;
			return true;
		}

		public override String ToString()
		{
			// Key and Stretch are always written. The other attributes are written only when they differ from
			// their omitted form: empty Language, Opacity 1, sizes of 0 or less.
			String val = String.Format("{{Image Key='{0}'", Key);
			if (_language!=String.Empty) val += String.Format(" Language='{0}'", Language);
			val += String.Format(" Stretch='{0}'", Stretch);
			if (_opacity!=1)
			{
				var ci = new NumberFormatInfo();
				ci.NumberDecimalSeparator = ".";
				val += String.Format(ci, " Opacity='{0}'", Opacity);
			}
			if (PixelHeight > 0)
			{
				val += String.Format(" PixelHeight='{0}'", PixelHeight);
			}
			if (PixelWidth > 0)
			{
				val += String.Format(" PixelWidth='{0}'", PixelWidth);
			}
			val += "}";
			// For example, Key "logo", Stretch Center and Opacity 0.5 give "{Image Key='logo'
			// Stretch='Center' Opacity='0.5'}".
			return val;
		}

		public override object Clone()
		{
			// The clone copies all six properties, including those that equality ignores.
			return new ImageBrush() { Key = Key, Language = Language, Stretch = Stretch, Opacity = Opacity, PixelHeight = PixelHeight, PixelWidth = PixelWidth };
		}


		public bool ContainsMedium(MediumType mediumType, string mediumName)
		{
			// Only Image media match, and keys are compared without regard to case.
			if (mediumType == MediumType.Image &&
				_key.Equals(mediumName, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void RenameMedium(MediumType mediumType, string oldMediumName, string newMediumName)
		{
			if (mediumType == MediumType.Image &&
				_key.Equals(oldMediumName, StringComparison.OrdinalIgnoreCase))
			{
				// The new name is stored exactly as given.
				_key = newMediumName;
			}
		}

		public void DeleteMedium(MediumType mediumType, string mediumName)
		{
			if (mediumType == MediumType.Image &&
				_key.Equals(mediumName, StringComparison.OrdinalIgnoreCase))
			{
				// The key is cleared to empty, so the brush no longer refers to any medium.
				_key = String.Empty;
			}
		}
	}
}
