/*
 * Supplies two colour schemes for the Syncfusion data grid. Each overrides DataGridStyle getters
 * with fixed RGB colours and arrow drawables for the sort indicators; any getter not overridden
 * keeps the base style's value.
 */
using Android.Graphics;
using Syncfusion.SfDataGrid;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.AndroidConversion;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
	/// <summary>
	/// Light grey header, tinted alternating rows and a teal selection with white text. The header
	/// text colour is left to the base style.
	/// </summary>
	public class BlueStyle : DataGridStyle
	{
		public override Color GetHeaderBackgroundColor()
		{
			return Color.Rgb(242, 242, 242);
		}

		public override Color GetAlternatingRowBackgroundColor()
		{
			return Color.Rgb(230, 239, 237);
		}

		public override Color GetSelectionBackgroundColor()
		{
			return Color.Rgb(72, 173, 170);
		}

		public override Color GetSelectionForegroundColor()
		{
			return Color.Rgb(255, 255, 255);
		}

		public override Color GetCaptionSummaryRowBackgroundColor()
		{
			return Color.Rgb(224, 224, 224);
		}

		public override Color GetCaptionSummaryRowForeGroundColor()
		{
			return Color.Rgb(51, 51, 51);
		}

		public override Color GetBordercolor()
		{
			return Color.Rgb(180, 180, 180);
		}

		/// <summary>
		/// Both styles return the same arrow drawables, so sort indicators look alike whichever
		/// style a grid uses.
		/// </summary>
		public override int GetHeaderSortIndicatorDown()
		{
			return Resource.Drawable.arrow_down;
		}

		public override int GetHeaderSortIndicatorUp()
		{
			return Resource.Drawable.arrow_up;
		}
	}

	/// <summary>
	/// Blue-green header with white text and a light blue selection with black text. It sets no
	/// alternating row colour, so that value comes from the base style.
	/// </summary>
	public class SNStyle : DataGridStyle
	{
		public override Color GetHeaderForegroundColor()
		{
			return Color.Rgb(255, 255, 255);
		}

		public override Color GetHeaderBackgroundColor()
		{
			return Color.Rgb(5, 129, 162);
		}

		public override Color GetSelectionBackgroundColor()
		{
			//Geselecteerde rij
			return Color.Rgb(134, 211, 246);
		}

		public override Color GetSelectionForegroundColor()
		{
			//Tekst geselcteerde rij
			return Color.Rgb(0, 0, 0);
		}

		public override Color GetCaptionSummaryRowBackgroundColor()
		{
			// Background summary rij
			return Color.Rgb(224, 224, 224);
		}

		public override Color GetCaptionSummaryRowForeGroundColor()
		{
			// Tekst summary rij
			return Color.Rgb(51, 51, 51);
		}

		public override Color GetBordercolor()
		{
			return Color.Rgb(180, 180, 180);
		}

		public override int GetHeaderSortIndicatorDown()
		{
			return Resource.Drawable.arrow_down;
		}

		public override int GetHeaderSortIndicatorUp()
		{
			return Resource.Drawable.arrow_up;
		}


	}
}
