/*
 * Renders a Blaise text element as an Android TextView that can also carry rich text and keyed
 * media. The layout engine measures it through CalculateDimensions. That method measures the view
 * itself when it has formatted text and measures the plain string otherwise. It then either
 * removes density scaling for a media-only label or adds a small density-based margin. Other code
 * builds the spannable text and assigns it through StringBuilder, while RichText reads the source
 * text from the base control. The minimum-size and padding defaults are pixel counts divided by
 * display density, and they are virtual so subclasses can change them.
 */
using System.Collections.Generic;
using System.Text;

using Android.Content;
using Android.Media;
using Android.Text;
using Android.Views;
using Android.Widget;

using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using ControlKind = PritaNor.Blaise.Layout.Measurement.ControlKind;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseLabel : TextView, IHasMeasuredControl, ICalculatesSize, IHasSizeConstraints, ICalculatesTextSize, IContainsRichText, IMediaControl
    {
        /// <summary>
        /// Layout state read by Helper and ControlMeasurement. The MeasuredControl setter can
        /// replace it.
        /// </summary>
        protected IMeasuredControl _measuredControl;
        /// <summary>
        /// Media elements keyed by int, created empty. Once it has entries, ContainsMedia switches
        /// CalculateDimensions onto its media-only path for a single-space text.
        /// </summary>
        protected Dictionary<int, MediaElement> _media;

        /// <summary>
        /// Spannable text supplied through the StringBuilder property. Nothing in this class
        /// assigns it.
        /// </summary>
        protected SpannableStringBuilder _stringBuilder;

        public BlaiseLabel(Context context, IBaseControl baseControl)
            : base(context)
        {
            _measuredControl = new MeasuredControl();

            // Must follow the MeasuredControl creation, because Reset calls into _measuredControl.
            Reset();

            ((IPoolable)_measuredControl).SetBaseControl(baseControl);

            _measuredControl.View = this;
            _media = new Dictionary<int, MediaElement>();

            // Without a base control, the kind defaults to Text. Otherwise it is left as the
            // MeasuredControl has it.
            if (baseControl == null)
            {
                _measuredControl.ControlKind = ControlKind.Text;
            }
        }

        public void SetBaseControl(IBaseControl baseControl)
        {
            ((IPoolable)_measuredControl).SetBaseControl(baseControl);
        }

        public void Reset()
        {
            _measuredControl.Reset();
        }

        public IMeasuredControl MeasuredControl
        {
            get { return _measuredControl; }
            set
            {
                _measuredControl = null;
                // Keeps the value only if it is a MeasuredControl. Any other IMeasuredControl
                // leaves the field null.
                _measuredControl = value as MeasuredControl;
            }
        }

        public virtual void CreateView()
        {
            Helper.CreateView(_measuredControl);
        }



        public virtual void RefreshView()
        {
            Helper.RefreshView(_measuredControl);
        }

        public ICalculatesTextSize CalculatesTextSize
        {
            // Returns this, because the label implements ICalculatesTextSize itself, unlike the
            // audio and video controls.
            get { return this; }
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
            get { return this; }
        }

        public IContainsRichText ContainsRichText
        {
            get { return this; }
        }

        public System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            // Delegates to ControlMeasurement and passes this control, so the measurement can use
            // the size interfaces implemented here.
            return ControlMeasurement.CalculateSize(this, availableWidth, availableHeight);
        }

        public System.Drawing.SizeF GetTextSize(string s, FontInfo fontInfo)
        {
            // Measures the string with the given font through AndroidConverter, without wrapping
            // to any width.
            return AndroidConverter.CalculateTextSize(s, fontInfo);
        }

        public bool ContainsImages
        {
            get
            {
                return (_media.Count > 0);
            }
        }

        public bool CalculatesControlDimensions
        {
            get { return true; }
        }

        /// <summary>
        /// Measures with AndroidConverter.CalculateTextSize2, wrapped to availableWidth. When
        /// TextFormatted is set, the view itself is measured; otherwise the string s is measured. A
        /// label whose s is a single space and that holds media has both sides divided by density,
        /// so 100 x 40 at density 2 becomes 50 x 20. Any other label grows by 2 density units in
        /// width and 1 in height, so 100 x 40 at density 2 becomes 104 x 42. The multiLine and
        /// availableHeight arguments are not used.
        /// </summary>
        public virtual System.Drawing.SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
        {
            System.Drawing.SizeF rv = new System.Drawing.SizeF();

            if (base.TextFormatted != null)
                rv = AndroidConverter.CalculateTextSize2(this, fontInfo, availableWidth);
            else
                rv = AndroidConverter.CalculateTextSize2(s, fontInfo, availableWidth);

            //magic numbers
            if (s == " " && ContainsMedia)
            {
                rv.Width = rv.Width / Helper.DisplayMetrics.Density;
                rv.Height = rv.Height / Helper.DisplayMetrics.Density;
            }
            else
            {
                rv.Width += (2 * Helper.DisplayMetrics.Density);
                rv.Height += (1 * Helper.DisplayMetrics.Density);
            }

            return rv;
        }

        #region IHasMeasuredControl uitvulling

        #region minimalNativeWidth/Height, calculatedWidth/Height standaard waardes
        public virtual float MinimalNativeWidth
        {
            get
            {
                // 10 divided by density: 5 at density 2, 10 at density 1.
                return 10 / Helper.DisplayMetrics.Density;
            }
        }

        public virtual float MinimalNativeHeight
        {
            get
            {
                // 20 divided by density, which gives 10 at density 2.
                return 20 / Helper.DisplayMetrics.Density;
            }
        }

        public virtual int DefaultTextLength
        {
            // -1 is returned here. This and the other sizing defaults are virtual, so derived
            // labels can override them.
            get { return -1; }
        }

        public virtual float AddToCalculatedHeight
        {
            get
            {
                // 1 divided by density, for example 0.5 at density 2.
                return 1 / Helper.DisplayMetrics.Density;
            }
        }

        public virtual float AddToCalculatedWidth
        {
            get
            {
                // 2 divided by density, for example 1 at density 2.
                return 2 / Helper.DisplayMetrics.Density;
            }
        }
        #endregion

        #endregion

        #region IMediaControl uitvulling

        /// <summary>
        /// Read from the base control through Util.GetText on every access. Nothing is cached.
        /// </summary>
        public IRichText RichText { get { return Util.GetText(_measuredControl.BaseControl); } }

        public Dictionary<int, MediaElement> Media
        {
            get { return _media; }
        }

        public bool ContainsMedia
        {
            get { return (_media.Count > 0); }
        }

        public SpannableStringBuilder StringBuilder
        {
            get { return _stringBuilder; }
            set { _stringBuilder = value; }
        }
        #endregion


        public IHasGetDataValueObject HasGetDataValueObject
        {
            // Always null, because the label exposes no data value object.
            get { return null; }
        }
    }
}
