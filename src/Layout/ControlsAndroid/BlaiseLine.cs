/*
 * Draws a straight line as an Android view. OnDraw strokes a rectangle with the paint from
 * GetPaint. One side of that rectangle is StrokeWidth scaled by display density, and the other is
 * the view's full width or height, depending on Orientation. GetIntrinsicSize reports the size
 * required by the unit types of the measured control's width and height. CreateView and
 * RefreshView hand the same measured control to Helper.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Orientation = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Orientation;
using Color = Android.Graphics.Color;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	public class BlaiseLine : View, IHasMeasuredControl, ICalculatesSize
	{
		private GradientDrawable _background;
		private MeasuredControl _measuredControl;

		public Orientation Orientation { get; set; }

		public int StrokeWidth { get; set; }

		public Color StrokeColor { get; set; }

		public LineStyle StrokeStyle { get; set; }

		/// <summary>
		/// The measured control pairs this view with its base control, and every later sizing call
		/// reads from it.
		/// </summary>
		public BlaiseLine(Context context, IBaseControl baseControl) : base(context)
		{
			_measuredControl = new MeasuredControl(this, baseControl);
		}

		public IMeasuredControl MeasuredControl
		{
			get { return _measuredControl; }
			// A value that is not a MeasuredControl leaves the field null.
			set { _measuredControl = value as MeasuredControl; }
		}

		public void CreateView()
		{
			Helper.CreateView(_measuredControl);
		}

		public virtual void RefreshView()
		{
			Helper.RefreshView(_measuredControl);
		}

		protected override void OnDraw(Canvas canvas)
		{
			RectF rect;
			if (Orientation == Orientation.Horizontal)
			{
				// For example, StrokeWidth 2 at density 1.5 gives a rectangle 3 pixels tall that
				// spans the whole Width.
				rect = new RectF(0f, 0f, Width, StrokeWidth * Helper.DisplayMetrics.Density);
			}
			else
			{
				rect = new RectF(0f, 0f, StrokeWidth * Helper.DisplayMetrics.Density, Height);
			}
			// The paint's stroke width is the same density-scaled value rounded by
			// Convert.ToInt32, which rounds halves to even, so 2.5 becomes 2.
			canvas.DrawRect(rect.Left, rect.Top, rect.Right, rect.Bottom,
				GetPaint(Convert.ToInt32(StrokeWidth * Helper.DisplayMetrics.Density), StrokeColor, StrokeStyle));
		}

		/// <summary>
		/// Builds an anti-aliased stroke paint whose dash pattern grows with the width. At width 3,
		/// Dash gives 9 on and 9 off, and Dot gives 3 on and 12 off. Any other style gets no path
		/// effect and draws a continuous line.
		/// </summary>
		public static Paint GetPaint(int strokeWidth, Color strokeColor, LineStyle strokeStyle)
		{
			Paint paint = new Paint();
			paint.SetStyle(Paint.Style.Stroke);
			paint.AntiAlias = true;
			paint.StrokeWidth = strokeWidth;
			paint.StrokeJoin = Paint.Join.Round;
			paint.Color = strokeColor;
			if (strokeStyle == LineStyle.Dash)
			{
				paint.SetPathEffect(new DashPathEffect(new float[] { strokeWidth * 3, strokeWidth * 3 }, 0f));
			}
			else if (strokeStyle == LineStyle.Dot)
			{
				paint.SetPathEffect(new DashPathEffect(new float[] { strokeWidth, strokeWidth * 4 }, 0f));
			}
			return paint;
		}

		/// <summary>
		/// Each axis is resolved on its own. Auto takes the intrinsic size of the view's Background
		/// drawable, or 0 when there is none. Pixel takes the stored value, Stretch takes the
		/// available space, and any other unit type leaves 0.
		/// </summary>
		public System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
		{
			float width = 0f;
			float height = 0f;
			switch (_measuredControl.Width.UnitType)
			{
				case UnitType.Auto:
					if (Background != null)
					{
						width = Background.IntrinsicWidth;
					}
					break;
				case UnitType.Pixel:
					width = _measuredControl.Width.Value;
					break;
				case UnitType.Stretch:
					width = availableWidth;
					break;
			}
			switch (_measuredControl.Height.UnitType)
			{
				case UnitType.Auto:
					if (Background != null)
					{
						height = Background.IntrinsicHeight;
					}
					break;
				case UnitType.Pixel:
					height = _measuredControl.Height.Value;
					break;
				case UnitType.Stretch:
					height = availableHeight;
					break;
			}
			return new System.Drawing.SizeF(width, height);
		}

		/// <summary>
		/// Each capability accessor is an "as" cast, so it yields null when the runtime object does
		/// not implement that interface.
		/// </summary>
		public ICalculatesTextSize CalculatesTextSize
		{
			get { return this as ICalculatesTextSize; }
		}

		public IHasDataField HasDataField
		{
			get { return this as IHasDataField; }
		}

		public IHasFontInfo HasFontInfo
		{
			get { return this as IHasFontInfo; }
		}

		public IHasSizeConstraints HasSizeConstraints
		{
			get { return this as IHasSizeConstraints; }
		}

		public IContainsRichText ContainsRichText
		{
			get { return this as IContainsRichText; }
		}

		public IHasGetDataValueObject HasGetDataValueObject
		{
			get { return null; }
		}
	}
}
