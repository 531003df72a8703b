/*
 * Converts text to colors, and colors back to names, for the layout types. ConvertToColor accepts
 * "#RRGGBB", "#AARRGGBB", or a name matched case-insensitively against this class's public static
 * properties. ConvertToBlaiseFontColor wraps that result in a Property. The named properties form
 * the color table: AllColors finds them by reflection, and ColorName and FriendlyColorName search
 * it by value to turn a color back into a name. A new public static Color property added here can
 * therefore be parsed and named with no other change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Graphics = PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Types
{
	/// <summary>
	/// Holds no instance state: every member is static, and each color property builds a new Color
	/// value on every read.
	/// </summary>
	public class Colors
	{
		/// <summary>
		/// Returns a currentable property. When ConvertToColor yields null because the text is
		/// empty, malformed or unknown, the property is switched with SetCurrent; otherwise the
		/// parsed color is stored with SetTypedExplicit. For example, "Red" gives an explicit (255,
		/// 255, 0, 0), while "#12" gives a property marked current.
		/// </summary>
		public static Blaise.Layout.Types.Property<Graphics.Color> ConvertToBlaiseFontColor(string s)
		{
			Graphics.Color? oColor = Colors.ConvertToColor(s);
			Blaise.Layout.Types.Property<Graphics.Color> oPropertyColor = new Blaise.Layout.Types.Property<Graphics.Color>() { IsCurrentable = true };


			if (!oColor.HasValue)
			{
				oPropertyColor.SetCurrent();
				return oPropertyColor;
			}

			oPropertyColor.SetTypedExplicit(oColor.Value);
			return oPropertyColor;
		}

		/// <summary>
		/// Returns null rather than throwing for text it cannot read, but s must not be null
		/// because its Length is read first. Six hex digits give an opaque color and eight carry
		/// their own alpha: "#FF8000" gives (255, 255, 128, 0) and "#80FF0000" gives (128, 255, 0,
		/// 0). A '#' string of any other length, such as "#FFF", returns null.
		/// </summary>
		public static Graphics.Color? ConvertToColor(string s)
		{
			Graphics.Color? retVal = null;
			if (s.Length > 0)
			{
				if (s[0] == '#')
				{
					// First deal with "#RRGGBB":
					if (s.Length == "#RRGGBB".Length)
					{
						// Each pair of hex digits is parsed in base 16 and always fits a byte,
						// since two digits reach at most 0xFF. A non-hex pair throws
						// FormatException, which the empty catch swallows, so retVal stays null.
						try
						{
							byte red = (byte)Convert.ToUInt32(s.Substring(1, 2), 16);
							byte green = (byte)Convert.ToUInt32(s.Substring(3, 2), 16);
							byte blue = (byte)Convert.ToUInt32(s.Substring(5, 2), 16);
							retVal = new Graphics.Color(255, red, green, blue);
						}
						catch { }
					}

					// Then deal with "#AARRGGBB"
					if ((s.Length == "#AARRGGBB".Length))
					{
						// Same parse with the alpha pair first. The two length checks exclude each
						// other, so at most one of the branches runs.
						try
						{
							byte aplha = (byte)Convert.ToUInt32(s.Substring(1, 2), 16);
							byte red = (byte)Convert.ToUInt32(s.Substring(3, 2), 16);
							byte green = (byte)Convert.ToUInt32(s.Substring(5, 2), 16);
							byte blue = (byte)Convert.ToUInt32(s.Substring(7, 2), 16);
							retVal = new Graphics.Color(aplha, red, green, blue);
						}
						catch { }
					}
				}
				else
				{
					// Text without '#' is treated as a property name, and the case-insensitive
					// lookup lets "red", "RED" and "Red" all resolve to the Red property.
					Type oType = typeof(Colors);
					if (oType.GetProperty(s, System.Reflection.BindingFlags.Static |
							System.Reflection.BindingFlags.Public |
							System.Reflection.BindingFlags.IgnoreCase) != null)
					{
						// InvokeMember calls the static getter and returns its Color boxed, which
						// is unboxed to Color?. AllColors is also a public static property, so the
						// name "AllColors" passes the lookup; its dictionary then fails the cast,
						// the exception is caught, and the result stays null.
						try
						{ 
							retVal = (Graphics.Color?)oType.InvokeMember(s,
						            System.Reflection.BindingFlags.Static | 
                                    System.Reflection.BindingFlags.GetProperty | 
                                    System.Reflection.BindingFlags.Public |
							        System.Reflection.BindingFlags.IgnoreCase,
							        null, null, null);
						}
						catch
						{
						}		
					}
				}
			}


			return retVal;
		}

		/// <summary>
		/// Rebuilt from scratch on each read. Every public property of the class is reflected,
		/// those that are readable and typed Color are invoked, and their name and value pairs are
		/// collected. Aliases with equal values, such as Aqua and Cyan or Gray and Grey, each get
		/// their own key, so several keys can map to one color.
		/// </summary>
		public static Dictionary<string, Graphics.Color> AllColors
		{
			get
			{
				Dictionary<string, Graphics.Color> oDictionary = new Dictionary<string, Graphics.Color>();

				// GetProperties with no flags returns public instance and static properties.
				// AllColors itself is typed Dictionary, so the type check below filters it out and
				// it is never invoked from inside its own getter.
				System.Reflection.PropertyInfo[] oColorProperties = typeof (Colors).GetProperties();
				foreach (System.Reflection.PropertyInfo oPropertyInfo in oColorProperties)
				{
					try
					{
						if (oPropertyInfo.PropertyType == typeof (Graphics.Color) && oPropertyInfo.CanRead)
						{
							try
							{
								
								// GetValue with a null target works because every Color property
								// here is static. Property names within one class are distinct, so
								// Add never meets a duplicate key.
								oDictionary.Add(oPropertyInfo.Name, (Graphics.Color) oPropertyInfo.GetValue(null, null));
							}
							catch { }
						}
					}
					catch {}
				}


				return oDictionary;

			}
		}

		/// <summary>
		/// Returns the color's ToString text, followed by the first matching table name in
		/// parentheses when the color equals a named entry; unnamed colors get the bare ToString
		/// text. For a value shared by aliases such as Aqua and Cyan, the name chosen follows the
		/// dictionary's enumeration order.
		/// </summary>
		public static string ColorName(Graphics.Color color)
		{
			string sRetVal = color.ToString();

			// The Contains check and the Where query each read AllColors, so the whole table is
			// rebuilt twice per call.
			if (AllColors.Values.Contains(color))
			{
				List<KeyValuePair<string, Graphics.Color>> oNames = AllColors.Where(x => x.Value == color).ToList();
				if (oNames != null && oNames.Count > 0)
				{
					sRetVal += " (" + oNames.First().Key + ")";
				}
			}

			return sRetVal;
		}

		/// <summary>
		/// Returns a table name only for an opaque color or exactly Transparent; anything else
		/// becomes a "#AARRGGBB" string in uppercase hex. For example, (255, 255, 0, 0) gives
		/// "Red", (255, 1, 2, 3) gives "#FF010203" and (128, 255, 0, 0) gives "#80FF0000".
		/// ConvertToColor reads both kinds of output back: names through its case-insensitive
		/// lookup and hex through its nine-character branch.
		/// </summary>
		public static string FriendlyColorName(Graphics.Color color)
		{
			// Every table entry except Transparent is opaque, so this alpha test only skips a
			// search that could not match.
			if (color.A == 255 || color == Colors.Transparent)
			{
				if (AllColors.Values.Contains(color))
				{
					List<KeyValuePair<string, Graphics.Color>> oNames = AllColors.Where(x => x.Value == color).ToList();
					if (oNames != null && oNames.Count > 0)
					{
						return oNames.First().Key;
					}
				}
			}

			// X2 writes each component as at least two uppercase hex digits, in alpha, red, green,
			// blue order.
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R,  color.G, color.B);
		}

		/// <summary>
		/// Start of the named color table. Each getter returns a new Color in (alpha, red, green,
		/// blue) order, the same order ConvertToColor passes to the constructor, and all entries
		/// are opaque except Transparent.
		/// </summary>
		public static Graphics.Color AliceBlue { get { return new Graphics.Color(255, 240, 248, 255); } }

		public static Graphics.Color AntiqueWhite { get { return new Graphics.Color(255, 250, 235, 215); } }

		public static Graphics.Color Aqua { get { return new Graphics.Color(255, 0, 255, 255); } }

		public static Graphics.Color Aquamarine { get { return new Graphics.Color(255, 127, 255, 212); } }

		public static Graphics.Color Azure { get { return new Graphics.Color(255, 240, 255, 255); } }

		public static Graphics.Color Beige { get { return new Graphics.Color(255, 245, 245, 220); } }

		public static Graphics.Color Bisque { get { return new Graphics.Color(255, 255, 228, 196); } }

		public static Graphics.Color Black { get { return new Graphics.Color(255, 0, 0, 0); } }

		public static Graphics.Color BlanchedAlmond { get { return new Graphics.Color(255, 255, 235, 205); } }

		public static Graphics.Color Blue { get { return new Graphics.Color(255, 0, 0, 255); } }

		public static Graphics.Color BlueViolet { get { return new Graphics.Color(255, 138, 43, 226); } }

		public static Graphics.Color Brown { get { return new Graphics.Color(255, 165, 42, 42); } }

		public static Graphics.Color BurlyWood { get { return new Graphics.Color(255, 222, 184, 135); } }

		public static Graphics.Color CadetBlue { get { return new Graphics.Color(255, 95, 158, 160); } }

		public static Graphics.Color Chartreuse { get { return new Graphics.Color(255, 127, 255, 0); } }

		public static Graphics.Color Chocolate { get { return new Graphics.Color(255, 210, 105, 30); } }

		public static Graphics.Color Coral { get { return new Graphics.Color(255, 255, 127, 80); } }

		public static Graphics.Color CornflowerBlue { get { return new Graphics.Color(255, 100, 149, 237); } }

		public static Graphics.Color Cornsilk { get { return new Graphics.Color(255, 255, 248, 220); } }

		public static Graphics.Color Crimson { get { return new Graphics.Color(255, 220, 20, 60); } }

		/// <summary>
		/// Cyan has the same value as Aqua, so a reverse lookup of that value may return either
		/// name.
		/// </summary>
		public static Graphics.Color Cyan { get { return new Graphics.Color(255, 0, 255, 255); } }

		public static Graphics.Color DarkBlue { get { return new Graphics.Color(255, 0, 0, 139); } }

		public static Graphics.Color DarkCyan { get { return new Graphics.Color(255, 0, 139, 139); } }

		public static Graphics.Color DarkGoldenrod { get { return new Graphics.Color(255, 184, 134, 11); } }

		public static Graphics.Color DarkGray { get { return new Graphics.Color(255, 169, 169, 169); } }
    
		/// <summary>
		/// Gray and Grey spellings are kept as separate properties with equal values so that both
		/// parse; the same holds for each Gray and Grey pair in the table.
		/// </summary>
		public static Graphics.Color DarkGrey { get { return new Graphics.Color(255, 169, 169, 169); } }
    
		public static Graphics.Color DarkGreen { get { return new Graphics.Color(255, 0, 100, 0); } }

		public static Graphics.Color DarkKhaki { get { return new Graphics.Color(255, 189, 183, 107); } }

		public static Graphics.Color DarkMagenta { get { return new Graphics.Color(255, 139, 0, 139); } }

		public static Graphics.Color DarkOliveGreen { get { return new Graphics.Color(255, 85, 107, 47); } }

		public static Graphics.Color DarkOrange { get { return new Graphics.Color(255, 255, 140, 0); } }

		public static Graphics.Color DarkOrchid { get { return new Graphics.Color(255, 153, 50, 204); } }

		public static Graphics.Color DarkRed { get { return new Graphics.Color(255, 139, 0, 0); } }

		public static Graphics.Color DarkSalmon { get { return new Graphics.Color(255, 233, 150, 122); } }

		public static Graphics.Color DarkSeaGreen { get { return new Graphics.Color(255, 143, 188, 143); } }

		public static Graphics.Color DarkSlateBlue { get { return new Graphics.Color(255, 72, 61, 139); } }

		public static Graphics.Color DarkSlateGray { get { return new Graphics.Color(255, 47, 79, 79); } }
    
		public static Graphics.Color DarkSlateGrey { get { return new Graphics.Color(255, 47, 79, 79); } }
    
		public static Graphics.Color DarkTurquoise { get { return new Graphics.Color(255, 0, 206, 209); } }
   
		public static Graphics.Color DarkViolet { get { return new Graphics.Color(255, 148, 0, 211); } }

		public static Graphics.Color DeepPink { get { return new Graphics.Color(255, 255, 20, 147); } }

		public static Graphics.Color DeepSkyBlue { get { return new Graphics.Color(255, 0, 191, 255); } }

		public static Graphics.Color DimGray { get { return new Graphics.Color(255, 105, 105, 105); } }
    
		public static Graphics.Color DimGrey { get { return new Graphics.Color(255, 105, 105, 105); } }
    
		public static Graphics.Color DodgerBlue { get { return new Graphics.Color(255, 30, 144, 255); } }

		public static Graphics.Color Firebrick { get { return new Graphics.Color(255, 178, 34, 34); } }

		public static Graphics.Color FloralWhite { get { return new Graphics.Color(255, 255, 250, 240); } }

		public static Graphics.Color ForestGreen { get { return new Graphics.Color(255, 34, 139, 34); } }

		public static Graphics.Color Fuchsia { get { return new Graphics.Color(255, 255, 0, 255); } }

		public static Graphics.Color Gainsboro { get { return new Graphics.Color(255, 220, 220, 220); } }

		public static Graphics.Color GhostWhite { get { return new Graphics.Color(255, 248, 248, 255); } }

		public static Graphics.Color Gold { get { return new Graphics.Color(255, 255, 215, 0); } }

		public static Graphics.Color Goldenrod { get { return new Graphics.Color(255, 218, 165, 32); } }

		public static Graphics.Color Gray { get { return new Graphics.Color(255, 128, 128, 128); } }
    
		public static Graphics.Color Grey { get { return new Graphics.Color(255, 128, 128, 128); } }
    
		public static Graphics.Color Green { get { return new Graphics.Color(255, 0, 128, 0); } }

		public static Graphics.Color GreenYellow { get { return new Graphics.Color(255, 173, 255, 47); } }

		public static Graphics.Color Honeydew { get { return new Graphics.Color(255, 240, 255, 240); } }

		public static Graphics.Color HotPink { get { return new Graphics.Color(255, 255, 105, 180); } }

		public static Graphics.Color IndianRed { get { return new Graphics.Color(255, 205, 92, 92); } }

		public static Graphics.Color Indigo { get { return new Graphics.Color(255, 75, 0, 130); } }

		public static Graphics.Color Ivory { get { return new Graphics.Color(255, 255, 255, 240); } }

		public static Graphics.Color Khaki { get { return new Graphics.Color(255, 240, 230, 140); } }

		public static Graphics.Color Lavender { get { return new Graphics.Color(255, 230, 230, 250); } }

		public static Graphics.Color LavenderBlush { get { return new Graphics.Color(255, 255, 240, 245); } }

		public static Graphics.Color LawnGreen { get { return new Graphics.Color(255, 124, 252, 0); } }

		public static Graphics.Color LemonChiffon { get { return new Graphics.Color(255, 255, 250, 205); } }

		public static Graphics.Color LightBlue { get { return new Graphics.Color(255, 173, 216, 230); } }

		public static Graphics.Color LightCoral { get { return new Graphics.Color(255, 240, 128, 128); } }

		public static Graphics.Color LightCyan { get { return new Graphics.Color(255, 224, 255, 255); } }

		public static Graphics.Color LightGoldenrodYellow { get { return new Graphics.Color(255, 250, 250, 210); } }

		public static Graphics.Color LightGray { get { return new Graphics.Color(255, 211, 211, 211); } }
    
		public static Graphics.Color LightGrey { get { return new Graphics.Color(255, 211, 211, 211); } }
    
		public static Graphics.Color LightGreen { get { return new Graphics.Color(255, 144, 238, 144); } }

		public static Graphics.Color LightPink { get { return new Graphics.Color(255, 255, 182, 193); } }

		public static Graphics.Color LightSalmon { get { return new Graphics.Color(255, 255, 160, 122); } }

		public static Graphics.Color LightSeaGreen { get { return new Graphics.Color(255, 32, 178, 170); } }

		public static Graphics.Color LightSkyBlue { get { return new Graphics.Color(255, 135, 206, 250); } }

		public static Graphics.Color LightSlateGray { get { return new Graphics.Color(255, 119, 136, 153); } }
    
		public static Graphics.Color LightSlateGrey { get { return new Graphics.Color(255, 119, 136, 153); } }
    
		public static Graphics.Color LightSteelBlue { get { return new Graphics.Color(255, 176, 196, 222); } }

		public static Graphics.Color LightYellow { get { return new Graphics.Color(255, 255, 255, 224); } }

		public static Graphics.Color Lime { get { return new Graphics.Color(255, 0, 255, 0); } }

		public static Graphics.Color LimeGreen { get { return new Graphics.Color(255, 50, 205, 50); } }

		public static Graphics.Color Linen { get { return new Graphics.Color(255, 250, 240, 230); } }

		/// <summary>
		/// Magenta equals Fuchsia, another pair of names sharing one value.
		/// </summary>
		public static Graphics.Color Magenta { get { return new Graphics.Color(255, 255, 0, 255); } }

		public static Graphics.Color Maroon { get { return new Graphics.Color(255, 128, 0, 0); } }

		public static Graphics.Color MediumAquamarine { get { return new Graphics.Color(255, 102, 205, 170); } }

		public static Graphics.Color MediumBlue { get { return new Graphics.Color(255, 0, 0, 205); } }

		public static Graphics.Color MediumOrchid { get { return new Graphics.Color(255, 186, 85, 211); } }

		public static Graphics.Color MediumPurple { get { return new Graphics.Color(255, 147, 112, 219); } }

		public static Graphics.Color MediumSeaGreen { get { return new Graphics.Color(255, 60, 179, 113); } }

		public static Graphics.Color MediumSlateBlue { get { return new Graphics.Color(255, 123, 104, 238); } }

		public static Graphics.Color MediumSpringGreen { get { return new Graphics.Color(255, 0, 250, 154); } }

		public static Graphics.Color MediumTurquoise { get { return new Graphics.Color(255, 72, 209, 204); } }

		public static Graphics.Color MediumVioletRed { get { return new Graphics.Color(255, 199, 21, 133); } }

		public static Graphics.Color MidnightBlue { get { return new Graphics.Color(255, 25, 25, 112); } }

		public static Graphics.Color MintCream { get { return new Graphics.Color(255, 245, 255, 250); } }

		public static Graphics.Color MistyRose { get { return new Graphics.Color(255, 255, 228, 225); } }

		public static Graphics.Color Moccasin { get { return new Graphics.Color(255, 255, 228, 181); } }

		public static Graphics.Color NavajoWhite { get { return new Graphics.Color(255, 255, 222, 173); } }

		public static Graphics.Color Navy { get { return new Graphics.Color(255, 0, 0, 128); } }

		public static Graphics.Color OldLace { get { return new Graphics.Color(255, 253, 245, 230); } }

		public static Graphics.Color Olive { get { return new Graphics.Color(255, 128, 128, 0); } }

		public static Graphics.Color OliveDrab { get { return new Graphics.Color(255, 107, 142, 35); } }

		public static Graphics.Color Orange { get { return new Graphics.Color(255, 255, 165, 0); } }

		public static Graphics.Color OrangeRed { get { return new Graphics.Color(255, 255, 69, 0); } }

		public static Graphics.Color Orchid { get { return new Graphics.Color(255, 218, 112, 214); } }

		public static Graphics.Color PaleGoldenrod { get { return new Graphics.Color(255, 238, 232, 170); } }

		public static Graphics.Color PaleGreen { get { return new Graphics.Color(255, 152, 251, 152); } }

		public static Graphics.Color PaleTurquoise { get { return new Graphics.Color(255, 175, 238, 238); } }

		public static Graphics.Color PaleVioletRed { get { return new Graphics.Color(255, 219, 112, 147); } }

		public static Graphics.Color PapayaWhip { get { return new Graphics.Color(255, 255, 239, 213); } }

		public static Graphics.Color PeachPuff { get { return new Graphics.Color(255, 255, 218, 185); } }

		public static Graphics.Color Peru { get { return new Graphics.Color(255, 205, 133, 63); } }

		public static Graphics.Color Pink { get { return new Graphics.Color(255, 255, 192, 203); } }

		public static Graphics.Color Plum { get { return new Graphics.Color(255, 221, 160, 221); } }

		public static Graphics.Color PowderBlue { get { return new Graphics.Color(255, 176, 224, 230); } }

		public static Graphics.Color Purple { get { return new Graphics.Color(255, 128, 0, 128); } }

		public static Graphics.Color Red { get { return new Graphics.Color(255, 255, 0, 0); } }

		public static Graphics.Color RosyBrown { get { return new Graphics.Color(255, 188, 143, 143); } }

		public static Graphics.Color RoyalBlue { get { return new Graphics.Color(255, 65, 105, 225); } }

		public static Graphics.Color SaddleBrown { get { return new Graphics.Color(255, 139, 69, 19); } }

		public static Graphics.Color Salmon { get { return new Graphics.Color(255, 250, 128, 114); } }

		public static Graphics.Color SandyBrown { get { return new Graphics.Color(255, 244, 164, 96); } }

		public static Graphics.Color SeaGreen { get { return new Graphics.Color(255, 46, 139, 87); } }

		public static Graphics.Color SeaShell { get { return new Graphics.Color(255, 255, 245, 238); } }

		public static Graphics.Color Sienna { get { return new Graphics.Color(255, 160, 82, 45); } }

		public static Graphics.Color Silver { get { return new Graphics.Color(255, 192, 192, 192); } }

		public static Graphics.Color SkyBlue { get { return new Graphics.Color(255, 135, 206, 235); } }

		public static Graphics.Color SlateBlue { get { return new Graphics.Color(255, 106, 90, 205); } }

		public static Graphics.Color SlateGray { get { return new Graphics.Color(255, 112, 128, 144); } }
    
		public static Graphics.Color SlateGrey { get { return new Graphics.Color(255, 112, 128, 144); } }
    
		public static Graphics.Color Snow { get { return new Graphics.Color(255, 255, 250, 250); } }

		public static Graphics.Color SpringGreen { get { return new Graphics.Color(255, 0, 255, 127); } }

		public static Graphics.Color SteelBlue { get { return new Graphics.Color(255, 70, 130, 180); } }

		public static Graphics.Color Tan { get { return new Graphics.Color(255, 210, 180, 140); } }

		public static Graphics.Color Teal { get { return new Graphics.Color(255, 0, 128, 128); } }

		public static Graphics.Color Thistle { get { return new Graphics.Color(255, 216, 191, 216); } }

		public static Graphics.Color Tomato { get { return new Graphics.Color(255, 255, 99, 71); } }

		/// <summary>
		/// The only entry with zero alpha. FriendlyColorName tests for it explicitly because it
		/// would otherwise fail the opaque check and never be named.
		/// </summary>
		public static Graphics.Color Transparent { get { return new Graphics.Color(0, 0, 0, 0); } }

		public static Graphics.Color Turquoise { get { return new Graphics.Color(255, 64, 224, 208); } }

		public static Graphics.Color Violet { get { return new Graphics.Color(255, 238, 130, 238); } }

		public static Graphics.Color Wheat { get { return new Graphics.Color(255, 245, 222, 179); } }

		public static Graphics.Color White { get { return new Graphics.Color(255, 255, 255, 255); } }

		public static Graphics.Color WhiteSmoke { get { return new Graphics.Color(255, 245, 245, 245); } }

		public static Graphics.Color Yellow { get { return new Graphics.Color(255, 255, 255, 0); } }

		public static Graphics.Color YellowGreen { get { return new Graphics.Color(255, 154, 205, 50); } }
	}
}
