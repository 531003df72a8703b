// Stands in for Android (Xamarin.Android's Android.Views and Android.Views.InputMethods): views that keep their
// properties, children, layout params and listeners, and fire their events when a Perform* method is called; the
// layout and menu inflaters that build views and menus from the app's XML files; windows, menus and key events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Center = 17,
        FillVertical = 112,
        FillHorizontal = 7,
        Fill = 119,
        Start = 8388611,
        End = 8388613,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130,
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6,
    }

    public enum TextDirection
    {
        Inherit = 0,
        FirstStrong = 1,
        AnyRtl = 2,
        Ltr = 3,
        Rtl = 4,
        Locale = 5,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648,
    }

    public static class MeasureSpec
    {
        public static int GetSize(int measureSpec) { return measureSpec & 0x3fffffff; }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Both arguments are ignored; Android's ContextThemeWrapper wraps the context and applies
        /// the theme.
        /// </summary>
        public ContextThemeWrapper(Context context, int themeResId) { }

        public virtual void SetTheme(int resid) { }
    }

    public interface IViewParent : IJavaObject
    {
    }

    /// <summary>A view: keeps what is set on it; events fire from the matching Perform* methods.</summary>
    public class View : Java.Lang.Object
    {
        private ViewStates _visibility;
        private bool _focused;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; private set; }
        /// <summary>
        /// Starts at 0, while Android's default id is NO_ID (-1) and findViewById(-1) gives null;
        /// here FindViewById(0) finds the first view that has no id set.
        /// </summary>
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public Drawable Background { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public string ContentDescription { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public TextDirection TextDirection { get; set; }
        public float Alpha { get; set; } = 1f;
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width { get { return Right - Left; } }
        public int Height { get { return Bottom - Top; } }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool IsFocused { get { return _focused; } }
        /// <summary>
        /// True only when this view itself is focused; Android's HasFocus is also true when a
        /// descendant has focus.
        /// </summary>
        public bool HasFocus { get { return _focused; } }
        /// <summary>
        /// Each view gets its own token, even when detached; Android gives the window's shared
        /// token, or null for a view not attached to a window.
        /// </summary>
        public IBinder WindowToken { get; } = new Binder();
        public View RootView { get { var view = this; while (view.Parent is View) { view = (View)view.Parent; } return view; } }
        public Resources Resources { get { return Context.Resources; } }
        internal IContextMenuContextMenuInfo ContextMenuInfo { get; set; }

        public ViewStates Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;

        public void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); }
        public void SetBackgroundDrawable(Drawable background) { Background = background; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

        public bool PerformClick()
        {
            // A disabled view returns false without firing Click; Android's performClick calls the
            // click listener whatever the enabled state.
            if (!Enabled)
            {
                return false;
            }
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public bool PerformLongClick()
        {
            var e = new LongClickEventArgs(true);
            LongClick?.Invoke(this, e);
            return LongClick != null && e.Handled;
        }

        /// <summary>Delivers a touch: to the Touch listeners first, then to OnTouchEvent.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e) { return false; }

        /// <summary>Delivers a key press to the KeyPress listeners.</summary>
        public bool DispatchKeyEvent(KeyEvent e)
        {
            var args = new KeyEventArgs(true, e.KeyCode, e);
            KeyPress?.Invoke(this, args);
            return KeyPress != null && args.Handled;
        }

        /// <summary>
        /// Always moves focus here and returns true, skipping Android's checks: there a view that
        /// is not focusable or not visible does not take focus and gives false.
        /// </summary>
        public bool RequestFocus()
        {
            var root = RootView;
            root.FindFocus()?.SetFocused(false, FocusSearchDirection.Forward);
            SetFocused(true, FocusSearchDirection.Forward);
            return true;
        }

        public bool RequestFocusFromTouch() { return RequestFocus(); }

        private void SetFocused(bool gainFocus, FocusSearchDirection direction)
        {
            if (_focused == gainFocus)
            {
                return;
            }
            _focused = gainFocus;
            OnFocusChanged(gainFocus, direction, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, gainFocus));
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }

        public virtual View FindFocus() { return _focused ? this : null; }

        public View FindViewById(int id) { return FindViewTraversal(id); }
        public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

        internal virtual View FindViewTraversal(int id) { return Id == id ? this : null; }

        /// <summary>The first view in this tree whose tag is the given string.</summary>
        public View FindViewWithTag(Java.Lang.Object tag) { return FindViewWithTagTraversal(tag); }

        internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) { return Equals(Tag, tag) ? this : null; }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { OnMeasure(widthMeasureSpec, heightMeasureSpec); }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Takes the size bits whatever the mode, so an Unspecified spec of 0 measures 0;
            // Android's default uses the suggested minimum size for Unspecified.
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l; Top = t; Right = r; Bottom = b;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnDraw(Canvas canvas) { }
        /// <summary>
        /// Calls only OnDraw; Android's draw also paints the background and the children.
        /// </summary>
        public void Draw(Canvas canvas) { OnDraw(canvas); }
        public void Invalidate() { }
        public void RequestLayout() { }
        /// <summary>
        /// Runs the action at once, inside the call; Android queues it to run later on the UI
        /// thread.
        /// </summary>
        public bool Post(Action action) { action(); return true; }
        public bool PostDelayed(Action action, long delayMillis) { return new Handler().PostDelayed(action, delayMillis); }
        public virtual InputMethods.IInputConnection OnCreateInputConnection(InputMethods.EditorInfo outAttrs) { return null; }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
            public bool Handled { get; set; }
            public bool HasFocus { get; private set; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; private set; }
            public KeyEvent Event { get; private set; }
        }
    }

    public interface IBinder : IJavaObject
    {
    }

    internal sealed class Binder : Java.Lang.Object, IBinder
    {
    }

    public interface IViewManager : IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
    }

    /// <summary>A view that holds children, in order.</summary>
    /// <summary>An invisible view that takes no room until it is inflated; the app uses it only to hold a place.</summary>
    public sealed class ViewStub : View
    {
        public ViewStub(Context context) : base(context) { }
    }

    public class ViewGroup : View, IViewParent, IViewManager
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount { get { return _children.Count; } }

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public View GetChildAt(int index) { return index >= 0 && index < _children.Count ? _children[index] : null; }

        public virtual void AddView(View child) { AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams()); }
        public virtual void AddView(View child, int index) { AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams()); }
        public virtual void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }
        public virtual void AddView(View child, int width, int height) { AddView(child, -1, new LayoutParams(width, height)); }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.RuntimeException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.LayoutParameters = @params;
            child.Parent = this;
            if (index < 0 || index > _children.Count)
            {
                _children.Add(child);
            }
            else
            {
                _children.Insert(index, child);
            }
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
        }

        public virtual void UpdateViewLayout(View view, LayoutParams @params) { view.LayoutParameters = @params; }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }


        public virtual void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
            }
            _children.Clear();
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) { return false; }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Touches that are not intercepted go to this group's own listeners, never to a child;
            // Android's ViewGroup first hands them to the child under the point.
            return OnInterceptTouchEvent(e) ? OnTouchEvent(e) : base.DispatchTouchEvent(e);
        }

        public override View FindFocus()
        {
            return base.FindFocus() ?? _children.Select(c => c.FindFocus()).FirstOrDefault(f => f != null);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in _children)
            {
                var view = child.FindViewTraversal(id);
                if (view != null)
                {
                    return view;
                }
            }
            return null;
        }

        internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            return base.FindViewWithTagTraversal(tag) ?? _children.Select(c => c.FindViewWithTagTraversal(tag)).FirstOrDefault(v => v != null);
        }

        void IViewManager.AddView(View view, LayoutParams @params) { AddView(view, @params); }

        public class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child) { Parent = parent; Child = child; }
            public View Parent { get; private set; }
            public View Child { get; private set; }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerDown = 5,
        PointerUp = 6,
        Mask = 255,
    }

    /// <summary>A touch at a point; the launcher or a test makes them with Obtain.</summary>
    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }
        public MotionEventActions ActionMasked { get { return Action & MotionEventActions.Mask; } }
        public long EventTime { get; private set; }
        private float _x;
        private float _y;

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, _x = x, _y = y, EventTime = eventTime };
        }

        public float GetX() { return _x; }
        public float GetY() { return _y; }
        public float GetX(int pointerIndex) { return _x; }
        public float GetY(int pointerIndex) { return _y; }
    }

    public enum Keycode
    {
        Unknown = 0,
        Back = 4,
        Tab = 61,
        Enter = 66,
        Del = 67,
        Menu = 82,
        Search = 84,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }

        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
    }

    /// <summary>Turns fling and scroll gestures out of touches into calls on its listener.</summary>
    public class GestureDetector : Java.Lang.Object
    {
        private readonly IOnGestureListener _listener;
        private MotionEvent _down;

        public GestureDetector(IOnGestureListener listener) { _listener = listener; }
        public GestureDetector(Context context, IOnGestureListener listener) { _listener = listener; }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _down = e;
                    return _listener.OnDown(e);
                case MotionEventActions.Move:
                    // Distances run from the down point to the current one, so they add up over a
                    // drag; Android passes the distance since the last OnScroll call and only
                    // starts scrolling past the touch slop.
                    return _down != null && _listener.OnScroll(_down, e, _down.GetX() - e.GetX(), _down.GetY() - e.GetY());
                case MotionEventActions.Up:
                    if (_down == null)
                    {
                        return false;
                    }
                    // Velocity is the mean speed from down to up: down at x 100 and time 0, up at
                    // x 400 and time 300 gives 0.3 seconds and 1000 pixels a second. OnFling is
                    // called on every up, OnSingleTapUp only when it returns false; Android flings
                    // only above a minimum velocity, taps only within the touch slop, and also
                    // calls OnLongPress and OnShowPress, which this stub never does.
                    var seconds = Math.Max(1, e.EventTime - _down.EventTime) / 1000f;
                    var handled = _listener.OnFling(_down, e, (e.GetX() - _down.GetX()) / seconds, (e.GetY() - _down.GetY()) / seconds)
                        || _listener.OnSingleTapUp(e);
                    _down = null;
                    return handled;
                default:
                    return false;
            }
        }

        public class DoubleTapEventArgs : EventArgs
        {
            public DoubleTapEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }

            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public interface IOnGestureListener : IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) { return false; }
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
            public virtual void OnShowPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) { return false; }
        }
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        AdjustResize = 16,
        AdjustPan = 32,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        Fullscreen = 1024,
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }

        public WindowManagerFlags Flags { get; set; }
        public SoftInput SoftInputMode { get; set; }
        public float Alpha { get; set; } = 1f;
        public GravityFlags Gravity { get; set; }
    }

    /// <summary>The window of an activity or dialog; its decor view is the content view.</summary>
    public class Window : Java.Lang.Object
    {
        private readonly Context _context;

        public Window(Context context) { _context = context; }

        public View DecorView { get; private set; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public void SetContentView(View view)
        {
            DecorView = view;
        }

        public void SetSoftInputMode(SoftInput mode) { Attributes.SoftInputMode = mode; }
        public void AddFlags(WindowManagerFlags flags) { Attributes.Flags |= flags; }
    }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();

        /// <summary>
        /// Does nothing; Android's window manager adds the view as a new window.
        /// </summary>
        public void AddView(View view, ViewGroup.LayoutParams @params) { }
        public void RemoveView(View view) { }
    }

    /// <summary>A display the size of a common phone, at density 1.</summary>
    public class Display : Java.Lang.Object
    {
        public int Width { get { return 1080; } }
        public int Height { get { return 1920; } }

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = Width;
            outMetrics.HeightPixels = Height;
            outMetrics.Density = 1f;
            outMetrics.ScaledDensity = 1f;
            outMetrics.DensityDpi = DisplayMetricsDensity.Medium;
            outMetrics.Xdpi = 160f;
            outMetrics.Ydpi = 160f;
        }

        public void GetSize(Point outSize) { outSize.X = Width; outSize.Y = Height; }
    }

    /// <summary>
    /// Builds views from a layout file: each element becomes the view class it names (a short name is looked up in
    /// Android.Widget and Android.Views, a dotted one as the class itself, "android.support.v7.widget.Toolbar" as
    /// Android.Support.V7.Widget.Toolbar), with its id, text, hint, visibility and size; children go into it.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNamespace = Resources.AndroidNamespace;
        private readonly Context _context;

        protected LayoutInflater(Context context) { _context = context; }

        public Context Context { get { return _context; } }

        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = _context.Resources.GetXml(resource);
            // Android throws InflateException for merge without a root or with attachToRoot false;
            // here a null root fails on AddView, and a false attachToRoot still attaches.
            if (element.Name.LocalName == "merge")
            {
                foreach (var child in element.Elements())
                {
                    root.AddView(CreateView(child, root));
                }
                return root;
            }
            var view = CreateView(element, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View CreateView(XElement element, ViewGroup parent)
        {
            if (element.Name.LocalName == "include")
            {
                var included = Inflate(_context.Resources.GetIdentifier((string)element.Attribute("layout")), null, false);
                var includeId = (string)element.Attribute(AndroidNamespace + "id");
                if (includeId != null)
                {
                    included.Id = _context.Resources.GetIdentifier(includeId);
                }
                return included;
            }
            var type = FindViewType(element.Name.LocalName);
            // Only the (Context) constructor is called and attributes go unread apart from those
            // handled below; Android calls the (Context, IAttributeSet) constructor so each view
            // reads its own.
            var view = (View)Activator.CreateInstance(type, _context);
            var resources = _context.Resources;
            var id = (string)element.Attribute(AndroidNamespace + "id");
            if (id != null)
            {
                view.Id = resources.GetIdentifier(id);
            }
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(ParseSize((string)element.Attribute(AndroidNamespace + "layout_width")),
                ParseSize((string)element.Attribute(AndroidNamespace + "layout_height")));
            switch ((string)element.Attribute(AndroidNamespace + "visibility"))
            {
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
            }
            var text = view as Android.Widget.TextView;
            if (text != null)
            {
                text.Text = resources.ResolveText((string)element.Attribute(AndroidNamespace + "text")) ?? string.Empty;
                text.Hint = resources.ResolveText((string)element.Attribute(AndroidNamespace + "hint"));
            }
            var title = (string)element.Attribute(AndroidNamespace + "title") ?? (string)element.Attribute(XNamespace.Get("http://schemas.android.com/apk/res-auto") + "title");
            var toolbar = view as Android.Support.V7.Widget.Toolbar;
            if (toolbar != null && title != null)
            {
                toolbar.Title = resources.ResolveText(title);
            }
            var group = view as ViewGroup;
            if (group != null)
            {
                foreach (var child in element.Elements())
                {
                    var childView = CreateView(child, group);
                    group.AddView(childView, childView.LayoutParameters);
                }
            }
            return view;
        }

        private static int ParseSize(string value)
        {
            switch (value)
            {
                // A missing width or height gives WrapContent; Android throws, asking for a
                // layout_width or layout_height attribute.
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                default:
                    int size;
                    // Only the leading digits count and the unit is dropped: 48dp and 48px both
                    // give 48, 12.5dp gives 12, and .5dp gives WrapContent. Android converts dp
                    // and sp by density and keeps fractions.
                    return int.TryParse(new string(value.TakeWhile(char.IsDigit).ToArray()), out size) ? size : ViewGroup.LayoutParams.WrapContent;
            }
        }

        private static Type FindViewType(string name)
        {
            var assembly = typeof(View).Assembly;
            // A dotted name matches ignoring case, while Android matches class names exactly.
            var type = name.Contains(".")
                ? assembly.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                : assembly.GetType("Android.Widget." + name) ?? assembly.GetType("Android.Views." + name);
            if (type == null)
            {
                throw new InflateException("Error inflating class " + name);
            }
            return type;
        }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message) { }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    [Flags]
    public enum ImeAction
    {
        ImeNull = 0,
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7,
        ImeMaskAction = 255,
    }

    [Flags]
    public enum ImeFlags
    {
        None = 0,
        NoExtractUi = 268435456,
    }

    public class EditorInfo : Java.Lang.Object
    {
        public ImeFlags ImeOptions { get; set; }
        public Android.Text.InputTypes InputType { get; set; }
    }

    public interface IInputConnection : IJavaObject
    {
    }

    /// <summary>Remembers whether the soft keyboard was asked to show.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsKeyboardShown { get; private set; }

        public bool ShowSoftInput(View view, ShowFlags flags) { IsKeyboardShown = true; return true; }
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { IsKeyboardShown = false; return true; }
        public void HideSoftInputFromInputMethod(IBinder token, HideSoftInputFlags flags) { IsKeyboardShown = false; }
    }
}
