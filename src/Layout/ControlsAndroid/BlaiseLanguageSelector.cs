/*
 * Presents the available languages in an Android Spinner and raises OnLanguageSelected when the
 * user picks a different one. Around programmatic changes (replacing the adapter and SetDefault),
 * a ChangeOrigine flag is set to Data so that the ItemSelected handler ignores them. Separately,
 * _lastselected filters out repeated selections of the same language. For measurement, GetTextSize
 * returns the widest and tallest language description plus density-scaled padding, while the other
 * sizing properties are fixed constants. The LayoutModelState passed to the constructor supplies
 * both the adapter's language list and the descriptions that get measured.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseLanguageSelector : Spinner, IHasMeasuredControl, IHasFontInfo, IHasDataField,
       IHasGetDataValueObject, ICalculatesTextSize, ICalculatesSize, IHasSizeConstraints
    {
        /// <summary>
        /// The language last reported, or last set by SetDefault. A selection equal to it is not
        /// raised again.
        /// </summary>
        private LanguageInfo _lastselected;

        /// <summary>
        /// Data while this class changes the adapter or selection itself, and None otherwise. The
        /// ItemSelected handler reports nothing while it is Data.
        /// </summary>
        protected ChangeOrigine _change = ChangeOrigine.None;

        public event EventHandler<LanguageInfoEventArgs> OnLanguageSelected;

        private MeasuredControl _measuredControl = null;

        private LayoutModelState _state;

        public BlaiseLanguageSelector(Context context, IBaseControl baseControl, LayoutModelState state)
            : base(context)
        {
            // Subscribed before the adapter is assigned, so the Adapter setter's flag covers any
            // selection event raised during that assignment.
            ItemSelected += BlaiseLanguageSelector_ItemSelected;

            // This MeasuredControl constructor receives the view and base control directly,
            // instead of attaching them after creation.
            _measuredControl = new MeasuredControl(this, baseControl);

            _state = state;

            // The state's LanguageInfo list feeds the adapter. state is dereferenced here, so it
            // must not be null.
            Adapter = new LanguageAdapter(context, state.LanguageInfo, baseControl);

            // The background drawable is derived from the base control through AndroidConverter.
            Drawable drawable = AndroidConverter.GetBackgroundDrawable(baseControl);

            this.SetBackgroundDrawable(drawable);
        }

        /// <summary>
        /// Hides Spinner.Adapter to expose the typed LanguageAdapter. The getter returns null if
        /// the spinner holds any other adapter type.
        /// </summary>
        public new LanguageAdapter Adapter
        {
            get { return base.Adapter as LanguageAdapter; }
            set
            {
                // The flag brackets the assignment, so a selection event raised while the adapter
                // is being set counts as a data change.
                _change = ChangeOrigine.Data;
                base.Adapter = value;
                _change = ChangeOrigine.None;
            }
        }

        /// <summary>
        /// Selects the first language whose Name equals name. With no match, both the selection and
        /// _lastselected stay unchanged. _lastselected is set before SetSelection, so an
        /// ItemSelected for this item that arrives after _change is back to None is still stopped
        /// by the handler's comparison.
        /// </summary>
        public void SetDefault(string name)
        {
            for (int i = Adapter.Values.GetLowerBound(0); i <= Adapter.Values.GetUpperBound(0); i++)
            {
                if (Adapter.Values[i].Name == name)
                {
                    _lastselected = Adapter.Values[i];
                    _change = ChangeOrigine.Data;
                    SetSelection(i);
                    _change = ChangeOrigine.None;
                    return;
                }
            }
        }

        /// <summary>
        /// Reports a selection only when it isn't a data change, someone is subscribed, and the
        /// language at e.Position differs from _lastselected. The spinner's sender is passed
        /// through to subscribers.
        /// </summary>
        void BlaiseLanguageSelector_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (_change != ChangeOrigine.Data && OnLanguageSelected != null)
            {
                LanguageInfo li = Adapter.Values[e.Position];
                if (li != _lastselected)
                {
                    _lastselected = li;
                    OnLanguageSelected(sender, new LanguageInfoEventArgs() { Value = li });
                }
            }
        }

        #region IHasMeasuredControl uitvulling

        /// <summary>
        /// The setter keeps the value only if it is a MeasuredControl, and leaves null otherwise.
        /// </summary>
        public IMeasuredControl MeasuredControl { get { return _measuredControl; } set { _measuredControl = null; _measuredControl = value as MeasuredControl; } }

        public void CreateView()
        {
            Helper.CreateView(_measuredControl);
        }

        public virtual void RefreshView()
        {
            Helper.RefreshView(_measuredControl);
        }

        public System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            return ControlMeasurement.CalculateSize(this, availableWidth, availableHeight);
        }

        public ICalculatesTextSize CalculatesTextSize
        {
            get { return this; }
        }

        public IHasDataField HasDataField
        {
            get { return this; }
        }

        public IHasFontInfo HasFontInfo
        {
            get { return this; }
        }

        public IHasSizeConstraints HasSizeConstraints
        {
            get { return this; }
        }

        public IContainsRichText ContainsRichText
        {
            get { return this as IContainsRichText; }
        }

        #endregion

        #region IHasFontInfo uitvulling

        public FontInfo Font
        {
            // Taken from the base control, viewed as an ILanguageSelector.
            get { return (_measuredControl.BlaiseBaseControl as ILanguageSelector).Font; }
        }


        public FontInfo WatermarkFont { get { return null; } }

        /// <summary>
        /// Ignores s. Each non-empty description in the state is measured with fontInfo, and the
        /// largest width and largest height are kept separately. An exception ends the loop and is
        /// logged, and the maxima found so far are kept. The padding added afterwards is 15 /
        /// density in height and 5 / density in width. For example, descriptions measuring 120 x 16
        /// and 80 x 18 at density 2 give 122.5 x 25.5. With no state, the result is 0 x 0.
        /// </summary>
        public System.Drawing.SizeF GetTextSize(string s, FontInfo fontInfo)
        {
            float width = 0;
            float height = 0;

            if (_state != null)
            {
                try
                {
                    // ToArray takes a snapshot of the language list before the loop walks it.
                    foreach (LanguageInfo languageinfo in _state.LanguageInfo.ToArray())
                    {
                        if (!string.IsNullOrEmpty(languageinfo.Description))
                        {
                            var size = AndroidConverter.CalculateTextSize(languageinfo.Description, fontInfo);
                            width = Math.Max(size.Width, width);
                            height = Math.Max(size.Height, height);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex.Message);
                }

                height += 15 / Helper.DisplayMetrics.Density;
                width += 5 / Helper.DisplayMetrics.Density;

            }

            return new System.Drawing.SizeF(width, height);
        }

        public bool CalculatesControlDimensions
        {
            // False here, and CalculateDimensions below returns 0 x 0 for any input.
            get { return false; }
        }
        #endregion

        public bool ContainsImages
        {
            get { return false; }
        }

        public System.Drawing.SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
        {
            return new System.Drawing.SizeF();
        }

        public PritaNor.Blaise.Layout.RenderInformation.IDataValueObject GetDataValueObject()
        {
            return null;
        }

        /// <summary>
        /// The selector exposes no data field, and GetDataValueObject returns null.
        /// </summary>
        public DataField Field { get { return null; } }

        /// <summary>
        /// These minimum and padding values are fixed pixel constants, not divided by density as
        /// BlaiseLabel's are.
        /// </summary>
        public float MinimalNativeWidth { get { return 20; } }

        public float MinimalNativeHeight { get { return 20; } }

        public int DefaultTextLength { get { return -1; } }

        public float AddToCalculatedHeight { get { return 5; } }

        public float AddToCalculatedWidth { get { return 30; } }




        public IHasGetDataValueObject HasGetDataValueObject
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Carries the LanguageInfo chosen by the user to OnLanguageSelected subscribers.
    /// </summary>
    public class LanguageInfoEventArgs : EventArgs
    {
        public LanguageInfo Value { get; set; }
    }
}
