/*
 * Abstract shape base whose stroke width, color and style are not fields; it fetches each by name
 * through the inherited GetProperty and checks that the value has the expected typed property
 * value class. The KnownType attributes let Rectangle201606, Line201606 and Ellipse201606
 * deserialize through this base. Each query first writes a fallback into its out parameter, which
 * C# requires on every return path, then returns true only when a value of the right type is
 * found.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	[KnownType(typeof(Rectangle201606))]
	[KnownType(typeof(Line201606))]
	[KnownType(typeof(Ellipse201606))]
	public abstract class Shape201606 : BaseControl201606, IShape
	{
		/// <summary>
		/// Fallback width is 1; e.g. a StrokeWidth property holding an IntegerPropertyValue201606
		/// of 3 yields 3 and true, while a missing property or a value of another type leaves 1 and
		/// returns false.
		/// </summary>
		public bool StrokeWidthDefined(out int strokeWidth)
		{
			strokeWidth = 1;

			var prop = GetProperty("StrokeWidth");
			if (prop != null)
			{
				var propValue = prop.Value as IntegerPropertyValue201606;
				if (propValue != null)
				{
					strokeWidth = propValue.Value;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Fallback color is null; a ColorPropertyValue201606 whose Value is null still returns
		/// false, so, unlike width and style, a true result always comes with a non-null color.
		/// </summary>
		public bool StrokeColorDefined(out Color strokeColor)
		{
			strokeColor = null;
				
			var prop = GetProperty("StrokeColor");
			if (prop != null)
			{
				var propValue = prop.Value as ColorPropertyValue201606;
				if (propValue != null)
				{
					strokeColor = propValue.Value;
					return strokeColor != null;
				}
			}

			return false;
		}

		/// <summary>
		/// Fallback style is LineStyle.Solid, kept along with a false result when the StrokeStyle
		/// property is absent or holds anything other than a LineStylePropertyValue201606.
		/// </summary>
		public bool StrokeStyleDefined(out LineStyle strokeStyle)
		{
			strokeStyle = LineStyle.Solid;

			var prop = GetProperty("StrokeStyle");
			if (prop != null)
			{
				var propValue = prop.Value as LineStylePropertyValue201606;
				if (propValue != null)
				{
					strokeStyle = propValue.Value;
					return true;
				}
			}

			return false;
		}
	}
}
