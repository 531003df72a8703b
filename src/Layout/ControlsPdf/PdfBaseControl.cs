using System;
using System.Drawing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Color = iTextSharp.text.BaseColor;
using Rectangle = iTextSharp.text.Rectangle;
using PdfPage = PritaNor.Blaise.Layout.ControlsPdf.Output.PdfPage;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Represents a PDF control base class.
    /// </summary>
    /// <typeparam name="TBlaiseControl">The Blaise Control Type</typeparam>
    public abstract partial class PdfBaseControl<TBlaiseControl> : IPdfControl, IHasMeasuredControl, ICalculatesSize, ICalculatesTextSize where TBlaiseControl : IBaseControl
    {
        public PdfPage Page { get; set; }

        /// <summary>
        /// Reference to the Blaise control
        /// </summary>
        protected readonly TBlaiseControl Control;
        private IMeasuredControl _measuredControl;
        private Rectangle _boundingBox;

        public event EventHandler<RenderEventArgs> RenderStart;
        public event EventHandler<RenderEventArgs> RenderComplete;

        private event EventHandler<PathDrawnEventArgs> PathDrawn;

        /// <summary>
        /// Creates the view.
        /// </summary>
        public void CreateView() { }

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        public void RefreshView() { }

        /// <summary>
        /// The PDF Creator instance associated with the control
        /// </summary>
        public PdfCreator PdfCreator { get; set; }

        /// <summary>
        /// Returns the PdfContentByte instance on which the PDF rendering should take place
        /// </summary>
        public virtual PdfContentByte Content
        {
            get { return PdfCreator.Writer.DirectContent; }
        }

        protected PdfBaseControl(TBlaiseControl control, PdfCreator pdfCreator)
        {
            Control = control;
            PdfCreator = pdfCreator;

            _measuredControl = new MeasuredControl(this, control);
            Depth = 0;
        }

        /// <summary>
        /// Property that returns the measured control, 
        /// which holds the size of the control
        /// </summary>
        public virtual IMeasuredControl MeasuredControl
        {
            get { return _measuredControl; }
            set { _measuredControl = value; }
        }

        public virtual SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            SizeF ret = ControlMeasurement.CalculateSize(this, availableWidth, availableHeight);
            // Only a measured size with both sides positive is used, clamped to the target page
            // size; otherwise the available space is returned with a floor of 10, e.g. (0, 4)
            // gives (10, 10).
            if (ret.Width > 0 && ret.Height > 0)
                return new SizeF(Math.Min(PdfCreator.Settings.TargetWidth, ret.Width), Math.Min(PdfCreator.Settings.TargetHeight, ret.Height));
            return new SizeF(Math.Max(availableWidth, 10f), Math.Max(availableHeight, 10f));
        }

        /// <summary>
        /// Gets an instance that can calculate text size
        /// works for both IPdfControls and DataEntry controls
        /// </summary>
        public ICalculatesTextSize CalculatesTextSize => this;

        /// <summary>
        /// Gets an instance that can return font information
        /// works for both IPdfControls and DataEntry controls
        /// </summary>
        public IHasFontInfo HasFontInfo => this as IHasFontInfo;

        /// <summary>
        /// Gets an instance that can return size constraints
        /// works for both IPdfControls and DataEntry controls
        /// </summary>
        public IHasSizeConstraints HasSizeConstraints { get; private set; }

        /// <summary>
        /// Gets an instance that can return rich text 
        /// works for both IPdfControls and DataEntry controls
        /// </summary>
        public IContainsRichText ContainsRichText { get; private set; }

        /// <summary>
        /// Returns the id of the control
        /// </summary>
        public string Id
        {
            get { return Control.ID; }
        }

        /// <summary>
        /// Gets or sets the depth, which indicates when
        /// this control has to be rendered, relative to 
        /// other controls in the parallel.
        /// </summary>
        public int Depth
        {
            get;
            set;
        }

        /// <summary>
        /// Renders this control only when it is visible
        /// </summary>
        /// <returns></returns>
        public virtual bool ShouldRender()
        {
            // Only Visible counts; any other visibility value stops rendering.
            return Control.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Rendering information
        /// </summary>
        public virtual Rectangle BoundingBox
        {
            get { return _boundingBox; }
        }

        /// <summary>
        /// Returns the TextAdapter that should be used to render text on a PDF
        /// </summary>
        public virtual TextAdapter TextAdapter => TextAdapter.Instance;

        /// <summary>
        /// Returns the MediaAdapter that should be used to render media on a PDF
        /// </summary>
        public virtual MediaAdapter MediaAdapter => MediaAdapter.Instance;

        /// <summary>
        /// Returns the ColorAdapter that should be used to convert colors for a PDF
        /// </summary>
        public virtual ColorAdapter ColorAdapter => ColorAdapter.Instance;

        /// <summary>
        /// Returns the FontAdapter that should be used to convert fonts for a PDF
        /// </summary>
        public virtual FontAdapter FontAdapter => FontAdapter.Instance;

        /// <summary>
        /// Rendering of control 
        /// </summary>
        public virtual void Render(bool callEventHandlers = true)
        {
            // The same args instance is passed to both events so handlers can carry state from
            // start to complete.
            var renderArgs = new RenderEventArgs();
            if (callEventHandlers)
                OnRenderStart(renderArgs);

            RenderControl();

            if (callEventHandlers)
                OnRenderComplete(renderArgs);
        }

        /// <summary>
        /// Main rendering routine of controls.
        /// If you use this you should call render events yourself
        /// </summary>
        public void RenderControl()
        {
            // PDF coordinates grow upward from the page bottom, so the measured top-down Y is
            // flipped against TargetHeight. Example: height 842, Y 100, control height 20 gives
            // bottom 722 and top 742.
            _boundingBox = new Rectangle(
                MeasuredControl.AbsolutePositionX,
                PdfCreator.Settings.TargetHeight - MeasuredControl.AbsolutePositionY - MeasuredControl.ActualHeight,
                MeasuredControl.AbsolutePositionX + MeasuredControl.ActualWidth,
                PdfCreator.Settings.TargetHeight - MeasuredControl.AbsolutePositionY);

            // Each stage is wrapped in SaveState/RestoreState so colours and line widths set by
            // one stage do not leak into the next.
            Content.SaveState();
            RenderBackground();
            Content.RestoreState();

            Content.SaveState();
            RenderBorder();
            Content.RestoreState();

            Content.SaveState();
            RenderText();
            Content.RestoreState();

            // A watermark is drawn only when no user value was rendered, so the two never overlap.
            var renderUserValue = false;
            if (PdfCreator.Settings.DisplayUserValues)
            {
                Content.SaveState();
                renderUserValue = RenderUserValue();
                Content.RestoreState();
            }

            if (!renderUserValue && PdfCreator.Settings.DisplayWatermarks)
            {
                Content.SaveState();
                RenderWatermark();
                Content.RestoreState();
            }
        }

        /// <summary>
        /// Creates a path element for the controlling rendering routine
        /// Will be overridden by checkbox and radio buttons.
        /// </summary>
        public virtual void DrawPath()
        {
            // Radii default to the settings value and are replaced only when the control supplies
            // a corner radius.
            bool hasVisibleBorder = HasVisibleBorder;
            var cornerRadiusInfo = Control as IHasCornerRadius;
            float topLeftRadius = PdfCreator.Settings.DefaultInputCornerRadius;
            float bottomLeftRadius = PdfCreator.Settings.DefaultInputCornerRadius;
            float topRightRadius = PdfCreator.Settings.DefaultInputCornerRadius;
            float bottomRightRadius = PdfCreator.Settings.DefaultInputCornerRadius;
            if (cornerRadiusInfo != null && cornerRadiusInfo.CornerRadius != null)
            {
                topLeftRadius = cornerRadiusInfo.CornerRadius.TopLeft;
                bottomLeftRadius = cornerRadiusInfo.CornerRadius.BottomLeft;
                topRightRadius = cornerRadiusInfo.CornerRadius.TopRight;
                bottomRightRadius = cornerRadiusInfo.CornerRadius.BottomRight;
            }
            // With all four radii zero and no visible border, a plain rectangle is enough;
            // otherwise the path is built corner by corner so each side can be stroked separately.
            if (Math.Abs(topLeftRadius) < 1e-6f && !hasVisibleBorder && Math.Abs(topLeftRadius - bottomLeftRadius) < 1e-6f &&
                           Math.Abs(topLeftRadius - topRightRadius) < 1e-6f && Math.Abs(topLeftRadius - bottomRightRadius) < 1e-6f)
            {
                Content.NewPath();
                Content.RoundRectangle(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Width, BoundingBox.Height, topLeftRadius);
                Content.ClosePath();
                return;
            }
            Content.NewPath();
            Content.MoveTo(BoundingBox.Left, BoundingBox.Bottom + bottomLeftRadius);
            Content.LineTo(BoundingBox.Left, BoundingBox.Top - topLeftRadius);
            Content.CurveTo(BoundingBox.Left, BoundingBox.Top, BoundingBox.Left + topLeftRadius, BoundingBox.Top);
            // After each side, PathDrawn lets a listener stroke that side with its own width and
            // move to the side's end point to continue the path.
            if (PathDrawn != null)
            {
                PathDrawn(this, new PathDrawnEventArgs { Piece = PathPiece.Left, TargetX = BoundingBox.Left + topLeftRadius, TargetY = BoundingBox.Top });
            }
            Content.LineTo(BoundingBox.Right - topRightRadius, BoundingBox.Top);
            Content.CurveTo(BoundingBox.Right, BoundingBox.Top, BoundingBox.Right, BoundingBox.Top - topRightRadius);
            if (PathDrawn != null)
            {
                PathDrawn(this, new PathDrawnEventArgs { Piece = PathPiece.Top, TargetX = BoundingBox.Right, TargetY = BoundingBox.Top - topRightRadius });
            }
            Content.LineTo(BoundingBox.Right, BoundingBox.Bottom + bottomRightRadius);
            Content.CurveTo(BoundingBox.Right, BoundingBox.Bottom, BoundingBox.Right - bottomRightRadius, BoundingBox.Bottom);
            if (PathDrawn != null)
            {
                PathDrawn(this, new PathDrawnEventArgs { Piece = PathPiece.Right, TargetX = BoundingBox.Right - bottomRightRadius, TargetY = BoundingBox.Bottom });
            }
            Content.LineTo(BoundingBox.Left + bottomLeftRadius, BoundingBox.Bottom);
            Content.CurveTo(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Left, BoundingBox.Bottom + bottomLeftRadius);
            if (PathDrawn != null)
            {
                PathDrawn(this, new PathDrawnEventArgs { Piece = PathPiece.Bottom, TargetX = BoundingBox.Left, TargetY = BoundingBox.Bottom + bottomLeftRadius });
            }
            Content.ClosePath();
        }

        /// <summary>
        /// True if border has +ve border width and border color defined
        /// </summary>
        protected bool HasVisibleBorder
        {
            get
            {
                // A border counts as visible only when a colour is set and at least one side width
                // is above zero.
                if (Control is IHasBorderColor && Control is IHasBorderWidth2)
                {
                    var borderColor = Control as IHasBorderColor;
                    var borderWidth = Control as IHasBorderWidth2;
                    if (borderColor != null && borderColor.BorderColor != null && borderWidth != null && borderWidth.BorderWidth != null)
                    {
                        if (borderWidth.BorderWidth.Top > 0 || borderWidth.BorderWidth.Right > 0 || borderWidth.BorderWidth.Left > 0 || borderWidth.BorderWidth.Bottom > 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Main rendering routine for borders, calls DrawPath and can be overridden
        /// </summary>
        public virtual void RenderBorder()
        {
            var hasBorderColor = Control as IHasBorderColor;
            if (HasVisibleBorder && hasBorderColor != null)
            {
                Color borderColor = ColorAdapter.ConvertColor(hasBorderColor.BorderColor);
                Content.SetColorStroke(borderColor);
                // The handler is attached only for this draw and cleared afterwards, so later
                // DrawPath calls from background or other stages do not stroke.
                PathDrawn += PdfBaseControl_PathDrawn;
                DrawPath();
                PathDrawn = null;
            }
        }

        /// <summary>
        /// Strokes the side just drawn with that side's width, then moves to its end point because
        /// stroking ends the current path.
        /// </summary>
        void PdfBaseControl_PathDrawn(object sender, PathDrawnEventArgs e)
        {
            var borderWidth = Control as IHasBorderWidth2;
            if (borderWidth == null) return;
            bool sideVisible = false;
            switch (e.Piece)
            {
                case PathPiece.Top:
                    Content.SetLineWidth(borderWidth.BorderWidth.Top);
                    sideVisible = borderWidth.BorderWidth.Top > 0;
                    break;
                case PathPiece.Right:
                    Content.SetLineWidth(borderWidth.BorderWidth.Right);
                    sideVisible = borderWidth.BorderWidth.Right > 0;
                    break;
                case PathPiece.Bottom:
                    Content.SetLineWidth(borderWidth.BorderWidth.Bottom);
                    sideVisible = borderWidth.BorderWidth.Bottom > 0;
                    break;
                case PathPiece.Left:
                    Content.SetLineWidth(borderWidth.BorderWidth.Left);
                    sideVisible = borderWidth.BorderWidth.Left > 0;
                    break;
            }
            if (sideVisible)
                Content.Stroke();
            else
                Content.NewPath();
            Content.MoveTo(e.TargetX, e.TargetY);
        }

        /// <summary>
        /// Renders the text aligned on the control. Override this if you want to render 
        /// specific text that is not dependent on the "GetText()" interface.
        /// </summary>
        public virtual void RenderText()
        {
            var richText = Control as IHasGetText;
            if (richText != null)
            {
                IRichText text = richText.GetText();
                // A control that offers text but returns null draws nothing.
                if (text == null) return;

                var hasFont = Control as IHasFont;
                IFontInfo font = null;
                if (hasFont != null)
                {
                    font = hasFont.Font;
                }

                Phrase phrase = TextAdapter.CreatePhrase(text, font, PdfCreator);
                HorizontalAlignment hAlignment = HorizontalAlignment.Left;
                VerticalAlignment vAlignment = VerticalAlignment.Center;
                if (Control is IHasGetHorizontalTextAlignment)
                {
                    var hasHorizontalAlignment = Control as IHasGetHorizontalTextAlignment;
                    if (hasHorizontalAlignment.GetHorizontalTextAlignment().HasValue)
                    {
                        hAlignment = hasHorizontalAlignment.GetHorizontalTextAlignment().Value;
                    }
                }
                if (Control is IHasVerticalTextAlignmentDefined)
                {
                    // When no vertical alignment is defined, Center is used.
                    if (!(Control as IHasVerticalTextAlignmentDefined).VerticalTextAlignmentDefined(out vAlignment))
                        vAlignment = VerticalAlignment.Center;
                    // Input controls never align text to the top; Top becomes Middle.
                    if (Control is IInputControl && vAlignment == VerticalAlignment.Top)
                        vAlignment = VerticalAlignment.Center;
                }
                TextAdapter.RenderTextAligned(Content, phrase, BoundingBox, hAlignment, vAlignment, PdfCreator.Settings.LeftToRight);
            }
        }

        /// <summary>
        /// Renders a watermark on the control.
        /// A watermark is show when the control is empty and the user has 
        /// indicated that watermarks should be displayed in the settings.
        /// </summary>
        public virtual void RenderWatermark() { }

        /// <summary>
        /// Renders any user entered values on the control if possible.
        /// If the user has displayed the user entered values in the settings, this 
        /// method will render them. Override this method to render user values for 
        /// specific controls.
        /// </summary>
        /// <returns>True if anything has been rendered.</returns>
        public virtual bool RenderUserValue()
        {
            return false;
        }

        /// <summary>
        /// Returns a string representation that describes the control
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1}", GetType().Name, Control.ID);
        }

        /// <summary>
        /// Fires the RenderStart event
        /// </summary>
        /// <param name="e">Render Event Arguments</param>
        protected virtual void OnRenderStart(RenderEventArgs e)
        {
            EventHandler<RenderEventArgs> handler = RenderStart;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Fires the RenderComplete event
        /// </summary>
        /// <param name="e">Render Event Arguments</param>
        protected virtual void OnRenderComplete(RenderEventArgs e)
        {
            EventHandler<RenderEventArgs> handler = RenderComplete;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Gets the Dimensions If Single Line Of Text
        /// </summary>
        /// <param name="s">Text String To Measure</param>
        /// <param name="fontInfo"></param>
        /// <returns>Size</returns>
        /// <remarks>This will only give you the size of 1 line of the string text</remarks>
        public virtual SizeF GetTextSize(string s, FontInfo fontInfo)
        {
            return TextAdapter.CalculateTextDimensions(Content, s, fontInfo);
        }

        #region Implementation of ICalculatesTextSize

        public bool CalculatesControlDimensions
        {
            get; private set;
        }

        public bool ContainsImages
        {
            get; private set;
        }

        #endregion Implementation of ICalculatesTextSize

        public IHasGetDataValueObject HasGetDataValueObject => this as IHasGetDataValueObject;
    }
}
