/*
 * Image view that starts its configured actions when clicked, keeps the bitmap it shows so the
 * bitmap can be freed, and reports its size to layout measurement. SetImageBitmap records each
 * bitmap passed to it. FreeImageMemory recycles and disposes that bitmap, then clears the view
 * through the same override. Click handling works as in the hyperlink: HandleEvent fires only when
 * subscribed and when the action handler holds at least one action, and StartActions forwards to
 * HandleEvent.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using IActionsControl = PritaNor.Blaise.Layout.Actions.IActionsControl;
using EventHandler = System.EventHandler;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    
    /// <summary>
    /// Implements an Image control.
    /// </summary>
    public class BlaiseImageBox : ImageView, IActionsControl, IHasMeasuredControl, ICalculatesSize, IHasImage
    {
        #region Members

        // Measured control describing this image box
        private MeasuredControl _measuredControl = null;

        /// <summary>
        /// Stores the original bitmap of the loaded image
        /// </summary>
        /// <remarks>It is stored because we work with android scalling (images are auto scaled to the image box size), making the {@see Width} and {@see Height}
        /// useless to get the image original dimensions, since they return the image box dimensions.</remarks>
        protected Bitmap _bitmap = null;

        #endregion Members

        /// <summary>
        /// Base control description
        /// </summary>
        /// <param name="context">Main Android activity for this program</param>
        /// <param name="baseControl">Data entry layout element that defined this control.</param>
        public BlaiseImageBox(Context context, ActionsEventHandler actionEventHandler, IBaseControl baseControl)
            : base(context)
        {
            Click += new EventHandler(BlaiseImageBox_Click);
            OnActionHandler = actionEventHandler;
            // Built after the base ImageView constructor; sizing, ID, CreateView and RefreshView
            // all read it.
            _measuredControl = new MeasuredControl(this, baseControl);
        }

        /// <summary>
        /// Event to handle the images click
        /// </summary>
        public event EventHandler<ActionsEventArgs> HandleEvent;
        /// <summary>
        /// Set from the constructor argument; the click handler checks it for null and for at least
        /// one action before raising HandleEvent.
        /// </summary>
        public ActionsEventHandler OnActionHandler { get; set; }

        private void BlaiseImageBox_Click(object sender, EventArgs e)
        {
            if (HandleEvent != null && OnActionHandler != null && OnActionHandler.Actions != null && OnActionHandler.Actions.Count() > 0)
                HandleEvent(this, new ActionsEventArgs(OnActionHandler));
        }

        /// <summary>
        /// Every bitmap passed here, null included, becomes the tracked bitmap, so FreeImageMemory
        /// acts on the one set most recently.
        /// </summary>
        public override void SetImageBitmap(Android.Graphics.Bitmap bm)
        {
            base.SetImageBitmap(bm);
            _bitmap = bm;
        }

        #region Memory management

        /// <summary>
        /// The bitmap is recycled, disposed and cleared before SetImageBitmap(null), which detaches
        /// it from the view and sets _bitmap to null again. On a second call the null check skips
        /// the recycle, and only the view is cleared.
        /// </summary>
        public void FreeImageMemory()
        {
            if (_bitmap != null)
            {
                _bitmap.Recycle();
                _bitmap.Dispose();
                _bitmap = null;
            }

            SetImageBitmap(null);
        }

        #endregion

        #region Interface IHasMeasuredControl

        public IMeasuredControl MeasuredControl
        {
            get { return _measuredControl; }
            // A value that is not a MeasuredControl is stored as null.
            set { _measuredControl = null; _measuredControl = value as MeasuredControl; }
        }

        public void CreateView()
        {
            Helper.CreateView(_measuredControl);
        }

        public virtual void RefreshView() {
            Helper.RefreshView(_measuredControl);
        }

        #endregion

        event EventHandler<ActionsEventArgs> IActionsControl.StartActions
        {
            add { HandleEvent += value; }
            remove { HandleEvent -= value; }
        }

        #region Interface ICalculatesSize

        /// <summary>
        /// Example: with Width Auto, a drawable 120 wide and Height Pixel 50, the result is 120 by
        /// 50. With no drawable the Auto side is 0. Percentage sides and unlisted unit types also
        /// stay 0.
        /// </summary>
        public System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            float width = 0;
            float height = 0;
            switch (_measuredControl.Width.UnitType)
            {
                case Runtime.DataContract.Layout.Types.UnitType.Auto:
                    if (Drawable != null)
                            width = Drawable.IntrinsicWidth;
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Pixel:
                        width = _measuredControl.Width.Value;
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Percentage:
                    break;
            }

            switch (_measuredControl.Height.UnitType)
            {
                case Runtime.DataContract.Layout.Types.UnitType.Auto:
                    if (Drawable != null)
                            height = Drawable.IntrinsicHeight;
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Pixel:
                        height = _measuredControl.Height.Value;
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Percentage:
                    break;

            }

            return new System.Drawing.SizeF(width, height);
        }

        /// <summary>
        /// Each of these properties returns this when the runtime type implements that measurement
        /// interface, and null otherwise.
        /// </summary>
        public PritaNor.Blaise.Layout.Measurement.ICalculatesTextSize CalculatesTextSize
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.ICalculatesTextSize; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasDataField HasDataField
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasDataField; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasGetDataValueObject HasGetDataValueObject
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasGetDataValueObject; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasFontInfo HasFontInfo
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasFontInfo; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasSizeConstraints HasSizeConstraints
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasSizeConstraints; }
        }

        public PritaNor.Blaise.Layout.Measurement.IContainsRichText ContainsRichText
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IContainsRichText; }
        }

        #endregion

        #region IHasID Members

        /// <summary>
        /// Read from the measured control, which the MeasuredControl setter can replace or set to
        /// null.
        /// </summary>
        public string ID
        {
            get { return _measuredControl.ID; }
        }

        #endregion
    }
}
