using System;
using iTextSharp.text;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Color = iTextSharp.text.BaseColor;
using BrushType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.BrushType;
using GradientStop = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GradientStop;
using Rectangle = iTextSharp.text.Rectangle;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;

namespace PritaNor.Blaise.Layout.ControlsPdf.Adapters
{
	/// <summary>
	/// Adapts colors and brush objects from the framework to color values in PDF documents.
	/// </summary>
	public class ColorAdapter
	{
		/// <summary>
		/// The color adapter base constructor.
		/// </summary>
		protected ColorAdapter() { }

		// ReSharper disable once ObjectCreationAsStatement
		static ColorAdapter() { Instance = new ColorAdapter(); }

		/// <summary>
		/// Gets an itextsharp color representation corresponding to a WPF lightgray color.
		/// </summary>
		public Color WpfLightGray
		{
			// A new Color is returned on every access, so callers can never share or mutate one
			// instance.
			get { return new Color(232, 232, 232); }
		}

		/// <summary>
		/// Gets an itextsharp color representation corresponding to a WPF darkgray color.
		/// </summary>
		public Color WpfDarkGray
		{
			get { return new Color(172, 172, 172); }
		}

		/// <summary>
		/// Gets or sets the default instance of the current color adapter.
		/// </summary>
		public static ColorAdapter Instance { get; protected set; }

		/// <summary>
		/// Converts a framework color definition to an itextsharp color.
		/// </summary>
		/// <param name="color">The color to convert.</param>
		/// <returns>The corresponding itextsharp color definition.</returns>
		public virtual Color ConvertColor(IColor color)
		{
			// Alpha is passed through as given. RenderGradientStop checks it later to substitute
			// white.
			return new Color(color.R, color.G, color.B, color.A);
		}

		/// <summary>
		/// Converts a framework solid color brush object to an itextsharp color.
		/// </summary>
		/// <param name="brush">The solid color brush.</param>
		/// <returns>The corresponding itextsharp color definition.</returns>
		public virtual Color ConvertColorBrush(ISolidColorBrush brush)
		{
			if (brush != null)
			{
				if (brush.BrushType != BrushType.SolidColor)
				{
					// This guard rejects a brush that implements ISolidColorBrush but reports
					// another BrushType.
					throw new ArgumentException("Brush is not of type SolidColorBrush and therefore cannot be converted", "brush");
				}

				return ConvertColor(brush.SolidColor);
			}

			// A null brush becomes white, and so does any brush ConvertBrush cannot cast to
			// ISolidColorBrush.
			return Color.White;
		}

		/// <summary>
		/// Converts a framework brush to an itextsharp color.
		/// </summary>
		/// <param name="brush">The brush.</param>
		/// <returns>The corresponding itextsharp color definition.</returns>
		public virtual Color ConvertBrush(IBrush brush)
		{
			return ConvertColorBrush(brush as ISolidColorBrush);
		}

		/// <summary>
		/// Draws a gradient on the specified content byte canvas.
		/// </summary>
		/// <param name="writer">The pdf writer.</param>
		/// <param name="cb">The canvas to draw on.</param>
		/// <param name="brush">The gradient brush.</param>
		/// <param name="boundingBox">The bounding box for the gradient.</param>
		public virtual void RenderGradient(PdfWriter writer, PdfContentByte cb, ILinearGradientBrush brush, Rectangle boundingBox)
		{
			// At least two stops are required, because the loop below always builds segments from
			// consecutive stops.
			if (brush.GradientStops == null || brush.GradientStops.Count < 2)
				throw new ArgumentException("There must be at least two gradient stops in a gradient definition.", "brush");

			// Get the first stop
			// >1: get the second stop, repeat untill done
			// >2: draw a line from startpoint with offset to endpoint with offset
			GradientStop stop1 = brush.GradientStops[0];

			// dx and dy are deltas in unit-box coordinates. dy is inverted because framework Y
			// grows downward while PDF Y grows upward.
			var dx = (float)brush.EndPoint.X - (float)brush.StartPoint.X;
			var dy = (float)brush.StartPoint.Y - (float)brush.EndPoint.Y;

			// The first segment runs from StartPoint to the first stop's offset, and its start is
			// extended so the area before it takes the first stop's color. For example, with
			// StartPoint (0,0), EndPoint (1,0), a box 200 wide and a first offset of 0.25, the
			// segment ends 50 units right.
			var line = new PdfGradientLine(boundingBox.Left + (float)(brush.StartPoint.X * boundingBox.Width),
										   boundingBox.Bottom + (float)((1 - brush.StartPoint.Y) * boundingBox.Height),
										   boundingBox.Left + (float)(brush.StartPoint.X * boundingBox.Width) + dx * ((float)stop1.Offset * boundingBox.Width),
										   boundingBox.Bottom + (float)((1 - brush.StartPoint.Y) * boundingBox.Height) + dy * ((float)stop1.Offset * boundingBox.Height));

			RenderGradientStop(writer, cb, line, ConvertColor(stop1.Color), ConvertColor(stop1.Color), true, false);

			for (var i = 1; i < brush.GradientStops.Count; ++i)
			{
				var stop = brush.GradientStops[i];

				line = new PdfGradientLine(line.EndX, line.EndY,
										   boundingBox.Left + (float)(brush.StartPoint.X * boundingBox.Width) + dx * ((float)stop.Offset * boundingBox.Width),
										   boundingBox.Bottom + (float)((1 - brush.StartPoint.Y) * boundingBox.Height) + dy * ((float)stop.Offset * boundingBox.Height));
				// Each segment blends from the previous stop's color to this stop's color. Only
				// the end extends, so later shadings paint over the tail.
				RenderGradientStop(writer, cb, line, ConvertColor(stop1.Color), ConvertColor(stop.Color), false, true);

				stop1 = stop;
			}

			line = new PdfGradientLine(line.EndX,
										line.EndY,
										boundingBox.Left + (float)(brush.EndPoint.X * boundingBox.Width),
										boundingBox.Bottom + (float)((1 - brush.EndPoint.Y) * boundingBox.Height));
			// The last segment holds the final stop's color up to EndPoint and extends past it.
			RenderGradientStop(writer, cb, line, ConvertColor(stop1.Color), ConvertColor(stop1.Color), false, true);
		}

		/// <summary>
		/// Renders a gradient stop.
		/// </summary>
		/// <param name="writer">The pdf writer.</param>
		/// <param name="cb">The pdf canvas.</param>
		/// <param name="line">The gradient line.</param>
		/// <param name="fromColor">The start color.</param>
		/// <param name="toColor">The end color.</param>
		/// <param name="extendStart">True to extend the start.</param>
		/// <param name="extendEnd">True to extend the end.</param>
		public virtual void RenderGradientStop(PdfWriter writer, PdfContentByte cb, PdfGradientLine line, Color fromColor, Color toColor, bool extendStart, bool extendEnd)
		{
			// Transparent colors are replaced by white because the axial shading has no alpha.
			// Each call paints the shading over the whole current clip.
			var sh = PdfShading.SimpleAxial(writer, line.StartX, line.StartY, line.EndX, line.EndY, fromColor.IsTransparent() ? (Color)iTextSharp.text.BaseColor.White : fromColor, toColor.IsTransparent() ? (Color)iTextSharp.text.BaseColor.White : toColor, extendStart, extendEnd);
			cb.PaintShading(sh);
		}
	}
}
