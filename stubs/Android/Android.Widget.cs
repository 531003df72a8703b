// Stands in for Android (Xamarin.Android's Android.Widget): text views and edit texts that keep their text and fire
// TextChanged, buttons, check boxes and radio buttons that fire on PerformClick, list views fed by adapters with
// PerformItemClick, layouts with their layout params, toasts that record what they showed, and the other widgets
// the app and its controls create.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    /// <summary>
    /// Text set through Text, TextFormatted or any SetText overload passes through one private
    /// SetText, which raises BeforeTextChanged, OnTextChanged, TextChanged and AfterTextChanged in
    /// that order. CompoundButton subscribes Toggle to its own Click, so each Click checks or
    /// unchecks it. ArrayAdapter&lt;T&gt; raises DataSetChanged from Add, Remove and Clear.
    /// AdapterView subclasses reach their adapter through RawAdapter to build the item views passed
    /// with long-click and selection events.
    /// </summary>
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>A toast; Show adds its text to Shown, which the launcher prints and tests read.</summary>
    public class Toast : Java.Lang.Object
    {
        public static List<string> Shown { get; } = new List<string>();

        public Toast(Context context) { }

        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return MakeText(context, context.GetString(resId), duration);
        }

        public void Show()
        {
            lock (Shown)
            {
                Shown.Add(Text);
            }
        }

        public void Cancel() { }
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
    }

    public class TextView : View
    {
        private string _text = string.Empty;
        private Java.Lang.ICharSequence _textFormatted = new Java.Lang.String(string.Empty);
        private readonly List<IInputFilter> _filters = new List<IInputFilter>();

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The paddings plus room for compound drawables; the stand-in draws none, so the paddings.</summary>
        public int CompoundPaddingLeft { get { return PaddingLeft; } }
        public int CompoundPaddingTop { get { return PaddingTop; } }
        public int CompoundPaddingRight { get { return PaddingRight; } }
        public int CompoundPaddingBottom { get { return PaddingBottom; } }

        public string Text
        {
            get { return _text; }
            set { SetText(value == null ? null : new Java.Lang.String(value)); }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return _textFormatted; }
            set { SetText(value); }
        }

        public string Hint { get; set; }
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public float TextSize { get; set; } = 14f;
        public Typeface Typeface { get; set; }
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; }
        public ImeAction ImeOptions { get; set; }
        public IMovementMethod MovementMethod { get; set; }
        public IKeyListener KeyListener { get; set; }
        public ITransformationMethod TransformationMethod { get; set; }
        public int CompoundDrawablePadding { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        /// <summary>
        /// Counts the newline-separated parts of the text, so empty text gives 1 and long lines
        /// never wrap. Android counts the lines of its laid-out text and gives 0 before layout.
        /// </summary>
        public int LineCount { get { return _text.Split('\n').Length; } }
        public TextPaint Paint { get; } = new TextPaint();

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// Input filters are not applied here, while Android's setText runs the new text through
        /// them. Only PerformTyping filters text. AfterTextChanged receives null where Android
        /// passes the Editable.
        /// </summary>
        private void SetText(Java.Lang.ICharSequence text)
        {
            var before = _text;
            var after = text == null ? string.Empty : text.ToString();
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(before, 0, before.Length, after.Length));
            _textFormatted = text ?? new Java.Lang.String(string.Empty);
            _text = after;
            OnTextChanged(_textFormatted, 0, before.Length, after.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(after, 0, before.Length, after.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(null));
        }

        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public void SetText(string text, BufferType type) { Text = text; }
        public void SetText(Java.Lang.ICharSequence text, BufferType type) { TextFormatted = text; }
        public void SetText(int resid) { Text = Context.GetString(resid); }
        public void Append(string text) { Text = _text + text; }
        public void SetTextColor(Color color) { CurrentTextColor = color; }
        /// <summary>
        /// The unit is ignored and the size is stored as given, while Android converts it to pixels
        /// and TextSize reads back in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; }
        /// <summary>
        /// Both overloads do nothing here, while Android limits the view to one line. LineCount
        /// still counts newlines.
        /// </summary>
        public void SetSingleLine() { }
        public void SetSingleLine(bool singleLine) { }
        /// <summary>
        /// Replaces LayoutParameters with a plain ViewGroup.LayoutParams, dropping any margins or
        /// weight. Android's setWidth and setHeight instead fix the view's minimum and maximum size
        /// and leave the layout params alone.
        /// </summary>
        public void SetWidth(int pixels) { LayoutParameters = new ViewGroup.LayoutParams(pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent); }
        public void SetHeight(int pixels) { LayoutParameters = new ViewGroup.LayoutParams(LayoutParameters?.Width ?? ViewGroup.LayoutParams.WrapContent, pixels); }
        public void SetFilters(IInputFilter[] filters) { _filters.Clear(); _filters.AddRange(filters); }
        public void SetCursorVisible(bool visible) { }

        /// <summary>Types text as the keyboard would: each input filter may change it before it is set.</summary>
        public void PerformTyping(string text)
        {
            Java.Lang.ICharSequence typed = new Java.Lang.String(text);
            foreach (var filter in _filters)
            {
                var spanned = new SpannableStringBuilder(_text);
                typed = filter.FilterFormatted(typed, 0, typed.Length(), spanned, spanned.Length(), spanned.Length()) ?? typed;
            }
            Text = _text + typed;
        }

        /// <summary>Fires EditorAction as the keyboard's action key does; true when a listener handled it.</summary>
        public bool PerformEditorAction(ImeAction actionId)
        {
            var e = new EditorActionEventArgs(true, actionId, null);
            EditorAction?.Invoke(this, e);
            return EditorAction != null && e.Handled;
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; private set; }
            public KeyEvent Event { get; private set; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        /// <summary>
        /// Neither overload checks the range, while Android throws for an index outside the text.
        /// Setting the text does not move the stored selection.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = SelectionEnd = index; }
        public void SetSelection(int start, int stop) { SelectionStart = start; SelectionEnd = stop; }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        public IListAdapter Adapter { get; set; }
        public int DropDownWidth { get; set; }
        public int DropDownHeight { get; set; }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public void ShowDropDown() { }
        public void DismissDropDown() { }
        protected virtual void PerformFiltering(Java.Lang.ICharSequence text, int keyCode) { }
        protected void PerformFiltering(string text, int keyCode) { PerformFiltering(new Java.Lang.String(text), keyCode); }

        public void PerformCompletion(int position)
        {
            // The event carries a null Parent, and position doubles as the id.
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, this, position, position));
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A two-state button: PerformClick toggles it and fires CheckedChange.</summary>
    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context) { Click += (sender, e) => Toggle(); }
        public CompoundButton(Context context, IAttributeSet attrs) : this(context) { }
        public CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Click += (sender, e) => Toggle(); }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle() { Checked = !Checked; }
        public void SetButtonDrawable(Drawable drawable) { }
        public void SetButtonDrawable(int resid) { }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; private set; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>A checked radio button stays checked when clicked.</summary>
        public override void Toggle()
        {
            if (!Checked)
            {
                base.Toggle();
            }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }
        public int ImageResource { get; private set; }
        public ScaleType ScaleType { get; private set; }

        /// <summary>
        /// No resource is loaded: Drawable becomes a transparent ColorDrawable, whatever the
        /// resource ID.
        /// </summary>
        public void SetImageResource(int resId) { ImageResource = resId; Drawable = new ColorDrawable(Color.Transparent); }
        public virtual void SetImageBitmap(Bitmap bm) { Drawable = new BitmapDrawable(bm); }
        public void SetColorFilter(Color color) { }
    }

    public enum ScaleType
    {
        Matrix = 0,
        FitXy = 1,
        FitStart = 2,
        FitCenter = 3,
        FitEnd = 4,
        Center = 5,
        CenterCrop = 6,
        CenterInside = 7,
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; set; }

        public void SetGravity(GravityFlags gravity) { Gravity = gravity; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            private readonly Dictionary<LayoutRules, int> _rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

            public void AddRule(LayoutRules verb) { _rules[verb] = -1; }
            public void AddRule(LayoutRules verb, int subject) { _rules[verb] = subject; }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height, int x, int y) : base(width, height) { X = x; Y = y; }

            public int X { get; set; }
            public int Y { get; set; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int column) : base(MatchParent, WrapContent) { Column = column; }

            public int Column { get; set; }
            public int Span { get; set; } = 1;
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        /// <summary>
        /// Progress is stored unclamped, while Android keeps it within zero and Max.
        /// </summary>
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public Drawable IndeterminateDrawable { get; set; } = new ColorDrawable(Color.Transparent);
        public Android.Content.Res.ColorStateList ProgressTintList { get; set; }
        public Android.Content.Res.ColorStateList ProgressBackgroundTintList { get; set; }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }

        public Android.Content.Res.ColorStateList ThumbTintList { get; set; }
    }

    /// <summary>A seek bar: PerformSeek moves it as a finger would and tells its listener.</summary>
    public class SeekBar : AbsSeekBar
    {
        private IOnSeekBarChangeListener _listener;

        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context) { }

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) { _listener = l; }

        public void PerformSeek(int progress)
        {
            _listener?.OnStartTrackingTouch(this);
            Progress = progress;
            // Always reported as fromUser true and called even when progress is unchanged, while
            // Android calls onProgressChanged only when the value changes.
            _listener?.OnProgressChanged(this, progress, true);
            _listener?.OnStopTrackingTouch(this);
        }

        public interface IOnSeekBarChangeListener : IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int Year { get; private set; } = DateTime.Today.Year;
        public int Month { get; private set; } = DateTime.Today.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Today.Day;
        public DateTime DateTime { get { return new DateTime(Year, Month + 1, DayOfMonth); } }

        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }

        public interface IOnDateChangedListener : IJavaObject
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }

    public class VideoView : View
    {
        public VideoView(Context context) : base(context) { }

        public bool IsPlaying { get; private set; }
        public Android.Net.Uri VideoUri { get; private set; }
        /// <summary>
        /// Always 0 here, while Android reports the length of the prepared video.
        /// </summary>
        public int Duration { get { return 0; } }
        public int CurrentPosition { get; private set; }

        /// <summary>Raised once a source is set: the stand-in has nothing to load.</summary>
        public event EventHandler Prepared;

        /// <summary>
        /// Prepared fires synchronously inside this call, while Android prepares the source
        /// asynchronously.
        /// </summary>
        public void SetVideoURI(Android.Net.Uri uri) { VideoUri = uri; Prepared?.Invoke(this, EventArgs.Empty); }
        public void SetMediaController(MediaController controller) { }
        public virtual void Start() { IsPlaying = true; }
        public virtual void Pause() { IsPlaying = false; }
        public void SeekTo(int msec) { CurrentPosition = msec; }
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }

        public void SetAnchorView(View view) { }
        public void SetMediaPlayer(IMediaPlayerControl player) { }
        public virtual void Show() { }
        public virtual void Show(int timeout) { }
        public virtual void Hide() { }

        public interface IMediaPlayerControl : IJavaObject
        {
            int AudioSessionId { get; }
            int BufferPercentage { get; }
            int CurrentPosition { get; }
            int Duration { get; }
            bool IsPlaying { get; }
            bool CanPause();
            bool CanSeekBackward();
            bool CanSeekForward();
            void Pause();
            void SeekTo(int pos);
            void Start();
        }
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }

        /// <summary>Raised by NotifyDataSetChanged; the list views that show the adapter listen to it.</summary>
        internal event EventHandler DataSetChanged;

        public virtual void NotifyDataSetChanged() { DataSetChanged?.Invoke(this, EventArgs.Empty); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            var item = this[position];
            return item as Java.Lang.Object ?? new JavaHolder(item);
        }
    }

    /// <summary>Wraps a .NET value where a Java object is expected.</summary>
    public sealed class JavaHolder : Java.Lang.Object
    {
        public JavaHolder(object instance) { Instance = instance; }

        public object Instance { get; private set; }
    }

    public class ArrayAdapter : BaseAdapter
    {
        private readonly int _resource;

        public ArrayAdapter(Context context, int resource) { Context = context; _resource = resource; }

        public Context Context { get; private set; }

        public override int Count { get { return 0; } }
        public override Java.Lang.Object GetItem(int position) { return null; }
        public override long GetItemId(int position) { return position; }

        /// <summary>Shows the item's text in the first text view of the item layout.</summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(_resource, parent, false);
            // Uses the layout if it is a TextView, or else its first TextView found depth-first.
            // Android throws unless the resource is a TextView or a text view ID is given.
            var text = view as TextView ?? FindTextView(view);
            if (text != null)
            {
                text.Text = Convert.ToString(GetItemText(position));
            }
            return view;
        }

        protected virtual object GetItemText(int position) { return GetItem(position); }

        private static TextView FindTextView(View view)
        {
            var group = view as ViewGroup;
            if (group == null)
            {
                return null;
            }
            for (var i = 0; i < group.ChildCount; i++)
            {
                var text = group.GetChildAt(i) as TextView ?? FindTextView(group.GetChildAt(i));
                if (text != null)
                {
                    return text;
                }
            }
            return null;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        private readonly List<T> _objects;

        public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { _objects = new List<T>(); }
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId) { _objects = new List<T>(objects); }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId) { _objects = new List<T>(objects); }

        public override int Count { get { return _objects.Count; } }

        /// <summary>
        /// Hides the base GetItem instead of overriding it. Calls made through IAdapter or
        /// BaseAdapter, such as Spinner.SelectedItem, therefore reach ArrayAdapter.GetItem and get
        /// null.
        /// </summary>
        public new T GetItem(int position) { return _objects[position]; }
        public int GetPosition(T item) { return _objects.IndexOf(item); }
        public void Add(T item) { _objects.Add(item); NotifyDataSetChanged(); }
        public void Clear() { _objects.Clear(); NotifyDataSetChanged(); }
        public void Remove(T item) { _objects.Remove(item); NotifyDataSetChanged(); }

        protected override object GetItemText(int position) { return _objects[position]; }
    }

    /// <summary>A view fed by an adapter; PerformItemClick and PerformItemLongClick fire ItemClick and ItemLongClick.</summary>
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int SelectedItemPosition { get; protected set; } = -1;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal abstract IAdapter RawAdapter { get; }

        /// <summary>The view of an item as the adapter makes it.</summary>
        public View GetItemView(int position) { return RawAdapter.GetView(position, null, this); }

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        public bool PerformItemLongClick(int position)
        {
            var view = GetItemView(position);
            var e = new ItemLongClickEventArgs(true, this, view, position, position);
            ItemLongClick?.Invoke(this, e);
            if (ItemLongClick != null && e.Handled)
            {
                return true;
            }
            ContextMenuInfo = new AdapterContextMenuInfo(view, position, position);
            return PerformLongClick();
        }

        protected void OnItemSelected(int position)
        {
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetItemView(position), position, position));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }

            public bool Handled { get; set; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
        {
            public AdapterContextMenuInfo(View targetView, int position, long id) { TargetView = targetView; Position = position; Id = id; }

            public View TargetView { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public abstract T Adapter { get; set; }

        internal override IAdapter RawAdapter { get { return Adapter; } }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
    }

    public class ListView : AdapterView<IListAdapter>
    {
        private IListAdapter _adapter;
        private readonly HashSet<int> _checked = new HashSet<int>();

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public override IListAdapter Adapter
        {
            get { return _adapter; }
            set { _adapter = value; _checked.Clear(); SelectedItemPosition = -1; }
        }

        public ChoiceMode ChoiceMode { get; set; }
        /// <summary>
        /// Returns an entry from the checked set in every choice mode, while Android returns -1
        /// unless ChoiceMode is Single.
        /// </summary>
        public int CheckedItemPosition { get { return _checked.Count == 0 ? -1 : _checked.First(); } }

        public void SetSelection(int position) { OnItemSelected(position); }

        /// <summary>
        /// Positions are recorded even when ChoiceMode is None, where Android ignores the call.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.Single && value)
            {
                _checked.Clear();
            }
            if (value)
            {
                _checked.Add(position);
            }
            else
            {
                _checked.Remove(position);
            }
        }

    }

    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        private ISpinnerAdapter _adapter;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override ISpinnerAdapter Adapter
        {
            get { return _adapter; }
            set { _adapter = value; }
        }

        public Java.Lang.Object SelectedItem { get { return SelectedItemPosition < 0 ? null : _adapter.GetItem(SelectedItemPosition); } }

        /// <summary>
        /// Raises ItemSelected at once and does no range check. Android reports the selection
        /// later, after layout.
        /// </summary>
        public void SetSelection(int position) { OnItemSelected(position); }
    }
}
