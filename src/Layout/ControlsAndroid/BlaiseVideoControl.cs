/*
 * Plays video in an Android VideoView presented as a layout control, with a MediaController
 * supplying the playback buttons. The constructor builds and attaches the MeasuredControl in the
 * same order as the other controls here. It then wires the controller, subscribes to Prepared,
 * sets a video source and starts playback. Once the video is prepared, the handler anchors the
 * controller to this view and shows it. Layout size comes only from pixel-valued Width and Height,
 * and every fixed sizing property is zero.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Media;
using Android.Text;
using Android.Views;
using Android.Widget;

using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using ControlKind = PritaNor.Blaise.Layout.Measurement.ControlKind;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseVideoControl : VideoView, IHasMeasuredControl, ICalculatesSize, IHasSizeConstraints
    {
        /// <summary>
        /// Layout state read by the sizing members and the Helper calls. It must be non-null before
        /// they run.
        /// </summary>
        protected IMeasuredControl _measuredControl;
        /// <summary>
        /// Media elements keyed by int, created empty. Nothing here adds to it, so ContainsMedia
        /// stays false until other code does.
        /// </summary>
        protected Dictionary<int, MediaElement> _media;

        /// <summary>
        /// Created in the constructor and kept so the Prepared handler can anchor and show it.
        /// </summary>
        private MediaController _mediaController;

        public BlaiseVideoControl(Context context, IBaseControl baseControl)
            : base(context)
        {
            _measuredControl = new MeasuredControl();

            // Must follow the MeasuredControl creation, because Reset calls into _measuredControl.
            Reset();

            ((IPoolable)_measuredControl).SetBaseControl(baseControl);

            _measuredControl.View = this;
            _media = new Dictionary<int, MediaElement>();

            // Kind is forced to VideoControl only when no base control is given.
            if (baseControl == null)
            {
                _measuredControl.ControlKind = ControlKind.VideoControl;
            }

            _mediaController = new MediaController(context);
            SetMediaController(_mediaController);

            // Subscribed before the video source is set, so the Prepared event for that source
            // reaches the handler.
            Prepared += BlaiseVideoControl_Prepared;

            Android.Net.Uri uri = Android.Net.Uri.Parse("https://youtu.be/tTs3Kb920FA");
            SetVideoURI(uri);
            Start();
        }

        /// <summary>
        /// Anchoring happens once the video is prepared. Show(3000) displays the controller for
        /// 3000 milliseconds before it hides itself again.
        /// </summary>
        private void BlaiseVideoControl_Prepared(object sender, EventArgs e)
        {
            _mediaController.SetAnchorView(this);
            _mediaController.Show(3000);
        }

        public void SetBaseControl(IBaseControl baseControl)
        {
            ((IPoolable)_measuredControl).SetBaseControl(baseControl);
        }

        public void Reset()
        {
            _measuredControl.Reset();
        }

        /// <summary>
        /// The setter keeps the value only if it is a MeasuredControl. Any other IMeasuredControl
        /// leaves the field null.
        /// </summary>
        public IMeasuredControl MeasuredControl { get { return _measuredControl; } set { _measuredControl = null; _measuredControl = value as MeasuredControl; } }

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
            // Null unless a subclass implements ICalculatesTextSize, because this class doesn't.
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
            get { return this; }
        }

        public IContainsRichText ContainsRichText
        {
            get { return this as IContainsRichText; }
        }

        /// <summary>
        /// Only Pixel units contribute to the size, and the available sizes are ignored. A 320 px
        /// Width with an Auto Height gives 320 x 0.
        /// </summary>
        public System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            float width = 0;
            float height = 0;

            switch (_measuredControl.Width.UnitType)
            {
                case UnitType.Pixel:
                    width = _measuredControl.Width.Value;
                    break;
                case UnitType.Percentage:
                    break;
                case UnitType.Auto:
                    break;
            }

            switch (_measuredControl.Height.UnitType)
            {
                case UnitType.Pixel:
                    height = _measuredControl.Height.Value;
                    break;
                case UnitType.Percentage:
                    break;
                case UnitType.Auto:
                    break;
            }

            return new System.Drawing.SizeF(width, height);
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

        public virtual System.Drawing.SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
        {
            // Returns 0 x 0 for any input. The arguments are not used.
            return new System.Drawing.SizeF();
        }

        public float MinimalNativeWidth
        {
            get { return 0; }
        }

        public float MinimalNativeHeight
        {
            get { return 0; }
        }

        public int DefaultTextLength
        {
            get { return -1; }
        }

        public float AddToCalculatedHeight
        {
            get { return 0; }
        }

        public float AddToCalculatedWidth
        {
            get { return 0; }
        }

        public Dictionary<int, MediaElement> Media
        {
            get { return _media; }
        }

        public bool ContainsMedia
        {
            get { return (_media.Count > 0); }
        }

        public IHasGetDataValueObject HasGetDataValueObject
        {
            // Always null, because the video control exposes no data value object.
            get { return null; }
        }
    }
}
